/*
 * Checks how DpNetDataCenter records a finished level: SetLevelInfo stores stars for the Stage and
 * GameLevel set just before it, keeps the best count, and unlocks the next level only for a clear
 * with at least one star. After level five it unlocks the next stage instead.
 */
using Xunit;
using Zensator.DinoPhysics;

namespace Game.Tests
{
    // The level progress rules the lobby and the result popup rest on.
    public class DpNetDataCenterTests
    {
        public DpNetDataCenterTests()
        {
            // xUnit builds a new instance for each test, so every test starts from freshly
            // initialised static progress data.
            DpNetDataCenter.InitVirtualDatas();
        }

        /// <summary>
        /// Stage and GameLevel are set first because SetLevelInfo takes no level argument and works
        /// on the current ones.
        /// </summary>
        static void Clear(int stage, int level, int stars, bool isClear = true)
        {
            DpNetDataCenter.Stage = stage;
            DpNetDataCenter.GameLevel = level;
            DpNetDataCenter.SetLevelInfo(stars, isClear);
        }

        [Fact]
        public void KeepsTheBestStarCountAndUnlocksOnlyAClearWithAStar()
        {
            Clear(1, 1, 0);
            Assert.False(DpNetDataCenter.GetLevelInfos(1)[1].IsUnlock);
            Clear(1, 1, 2, false);
            Assert.False(DpNetDataCenter.GetLevelInfos(1)[1].IsUnlock);
            Clear(1, 1, 3);
            Clear(1, 1, 1);
            // Index 0 is level 1. The later one-star clear does not lower the stored 3.
            Assert.Equal(3, DpNetDataCenter.GetLevelInfos(1)[0].StarCount);
            Assert.True(DpNetDataCenter.GetLevelInfos(1)[1].IsUnlock);
            // Once level 2 is unlocked, a later zero-star clear leaves it unlocked.
            Clear(1, 1, 0);
            Assert.True(DpNetDataCenter.GetLevelInfos(1)[1].IsUnlock);
        }

        [Fact]
        public void RollsToTheNextStageAfterLevelFiveAndStopsAfterTheLast()
        {
            Clear(2, 5, 1);
            Assert.True(DpNetDataCenter.GetStageInfo(3).LevelInfos[0].IsUnlock);
            // At the last stage and level there is nothing further to unlock; the stars still land
            // on index 4, the fifth level.
            Clear(DpNetDataCenter.MaxStage, DpNetDataCenter.MaxLevel, 2);
            Assert.Equal(2, DpNetDataCenter.GetLevelInfos(DpNetDataCenter.MaxStage)[4].StarCount);
        }
    }
}
