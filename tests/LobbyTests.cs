/*
 * Walks the lobby of the dino scene. Lobby makes sure the shared game server runs, clears the
 * login flags and uuid so the player is new, sets the page address and starts the scene. Do and
 * Find expand the short "L/" and "G/" prefixes into full window paths. ToMain and StageList chain
 * the clicks that reach the main popup and the stage list, and Played checks that a game opened on
 * the expected stage and level. Dispose resets the address and timeScale.
 */
using System;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensator;
using Zensator.DinoPhysics;
using static Zensator.DinoPhysics.DpNetDataCenter;

namespace Game.Tests
{
    // The DinoPhysics lobby as the dino scene joins it, logged in through the game server stand-in.
    public class LobbyTests : IDisposable
    {
        const string L = "JSceneManager/LobbyScene/Window_Lobby/", G = "JSceneManager/GameScene/Window_MainGame/";

        // A new player (a fresh guest) at the lobby; url is the page address.
        static void Lobby(string url = "")
        {
            _ = GameServerFixture.Server;
            NetworkManager.isLogin = NetworkManager.isLoginning = false;
            NetworkManager.uuid = "";
            Engine.AbsoluteURL = url;
            Scenes.Start("dino");
        }

        public void Dispose()
        {
            Engine.AbsoluteURL = "";
            Time.timeScale = 1;
        }

        static void Do(params string[] lines) => Array.ForEach(lines, l => Program.Run(l.Replace(" L/", " " + L).Replace(" G/", " " + G)));
        /// <summary>
        /// Unlike Do, which only matches " L/" after a space, this replaces "L/" anywhere in the
        /// path.
        /// </summary>
        static GameObject Find(string path) => Program.Find(path.Replace("L/", L));
        static bool Open(string path) => Find(path).activeInHierarchy;
        static Button Btn(string path) => Find(path).GetComponent<Button>();
        static int Stars(GameObject[] grades) => grades.Count(g => g.activeSelf);
        static DpListItem_LobbyStage Stage(int i) => Find("L/StagePopup/List/#" + i).GetComponent<DpListItem_LobbyStage>();
        static DpListItem_LobbyLevel Level(string path) => Find("L/LevelPopup/" + path).GetComponent<DpListItem_LobbyLevel>();

        // Logs in, declines the tutorial and opens the main popup.
        static void ToMain() => Do("click L/Button_GameStart", "click L/TutorialPopup/Button_No", "click L/Button_GameStart");

        static void StageList() { ToMain(); Do("click L/MainPopup/Button_Stage"); }

        static void Played(int stage, int level)
        {
            // A level counts as started when GameScene is active, the lobby window is not, and the
            // level label reads stage-level.
            Assert.True(Open("JSceneManager/GameScene") && !Open("JSceneManager/LobbyScene/Window_Lobby"));
            Assert.Equal((stage, level), (DpNetDataCenter.Stage, GameLevel));
            Assert.Equal(stage + "-" + level, Program.Find(G + "Information/Level").GetComponent<Text>().text);
        }

        [Fact]
        public void StageListShowsEveryStageAndOpensOnlyThoseWithAnUnlockedLevel()
        {
            Lobby();
            ToMain();
            Assert.True(Open("L/MainPopup"));
            Do("click L/MainPopup/Button_Stage", "click L/StagePopup/Button_Close", "click L/MainPopup/Button_Stage");
            // Two stages are listed. With fresh progress only the first opens, and clicking the
            // locked second leaves the stage popup open without a level popup.
            Assert.Equal(2, Find("L/StagePopup/List").transform.childCount);
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal((i + 1).ToString(), Stage(i).Stage.text);
                Assert.Same(DpRoot.Instance.DataInfo_Stages[i].ScreenShot, Stage(i).ScreenShot.sprite);
                Assert.Equal(0, Stars(Stage(i).Grades));
            }
            Assert.True(Btn("L/StagePopup/List/#0").interactable && !Stage(0).Lock.activeSelf);
            Assert.True(!Btn("L/StagePopup/List/#1").interactable && Stage(1).Lock.activeSelf);
            Do("click L/StagePopup/List/#1");
            Assert.True(Open("L/StagePopup") && !Open("L/LevelPopup"));
        }

        [Fact]
        public void StageOpensItsLevelsWithLocksAndStarsAndClosesBackToTheList()
        {
            Lobby();
            // Gives stage 1, level 1 two stars and unlocks stage 2's first level before the list
            // opens. Stage 1 then uses the Level5 layout and stage 2 the Level3 one.
            GetLevelInfos(1)[0].StarCount = 2;
            GetLevelInfos(2)[0].IsUnlock = true;
            StageList();
            Do("click L/StagePopup/List/#0");
            Assert.True(Open("L/LevelPopup/Level5") && !Open("L/LevelPopup/Level3"));
            Assert.Equal(2, Stars(Level("Level5/Level_1").Grades));
            Assert.True(Btn("L/LevelPopup/Level5/Level_1").interactable && !Level("Level5/Level_1").Lock.activeSelf);
            Assert.True(!Btn("L/LevelPopup/Level5/Level_2").interactable && Level("Level5/Level_2").Lock.activeSelf);
            // Clicking locked level 2 and waiting half a second leaves the level popup open; no
            // game starts.
            Do("click L/LevelPopup/Level5/Level_2", "wait 0.5");
            Assert.True(Open("L/LevelPopup"));
            Do("click L/LevelPopup/Button_Close");
            Assert.True(Open("L/StagePopup") && !Open("L/LevelPopup"));
            Do("click L/StagePopup/List/#1");
            Assert.True(Open("L/LevelPopup/Level3") && !Open("L/LevelPopup/Level5"));
        }

        [Fact]
        public void ChoosingALevelStartsItOnceAfterAShortDelay()
        {
            Lobby();
            StageList();
            // Two quick clicks on level 1 schedule one event, shown by JScheduler's private
            // _events list read through reflection. The game opens between 0.2 and 0.3 seconds
            // later.
            Do("click L/StagePopup/List/#0", "click L/LevelPopup/Level5/Level_1", "click L/LevelPopup/Level5/Level_1");
            var events = typeof(JScheduler).GetField("_events", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Single((System.Collections.IList)events.GetValue(JScheduler.Instance));
            Do("wait 0.2");
            Assert.True(Open("L/LevelPopup"));
            Do("wait 0.1");
            Played(1, 1);
        }

        [Fact]
        public void RankAndUserInfoGoBackToMainAndCloseOrQuitEndTheGame()
        {
            Lobby();
            ToMain();
            foreach (string popup in new[] { "Rank", "UserInfo" })
            {
                // Rank and UserInfo each replace the main popup and return to it on close.
                Do("click L/MainPopup/Button_" + popup);
                Assert.True(Open("L/" + popup + "Popup") && !Open("L/MainPopup"));
                Do("click L/" + popup + "Popup/Button_Close");
                Assert.True(Open("L/MainPopup") && !Open("L/" + popup + "Popup"));
            }
            // Closing the main popup sets Engine.Quit. A fresh lobby then shows that the Quit
            // button does the same.
            Do("click L/MainPopup/Button_Close");
            Assert.True(Engine.Quit && !Open("L/MainPopup"));
            Lobby();
            Do("click L/Button_Quit");
            Assert.True(Engine.Quit);
        }

        [Fact]
        public void NewPlayerAcceptingTheTutorialStartsStageOneLevelOneWithIt()
        {
            Lobby();
            // A new player's first GameStart asks about the tutorial. Yes opens stage 1, level 1
            // with the tutorial popup.
            Do("click L/Button_GameStart");
            Assert.True(Open("L/TutorialPopup") && !Open("L/MainPopup"));
            Do("click L/TutorialPopup/Button_Yes", "wait 0.1");
            Played(1, 1);
            Assert.True(Program.Find(G + "Popup_Tutorial").activeInHierarchy);
        }

        [Fact]
        public void RejectedTutorialIsNotAskedAgainInThatRun()
        {
            Lobby();
            // No closes the question without opening the main popup. The next GameStart goes
            // straight to the main popup.
            Do("click L/Button_GameStart", "click L/TutorialPopup/Button_No");
            Assert.False(Open("L/TutorialPopup") || Open("L/MainPopup"));
            Do("click L/Button_GameStart");
            Assert.True(Open("L/MainPopup") && !Open("L/TutorialPopup"));
        }

        [Fact]
        public void BackFromAGameOrWithAStageInTheAddressTheLevelWindowOpens()
        {
            Lobby();
            StageList();
            // Returning to the lobby from settings reopens the level popup of the stage just
            // played, not the main popup.
            Do("click L/StagePopup/List/#0", "click L/LevelPopup/Level5/Level_1", "wait 0.4");
            Do("click G/Button_Setting", "click G/Popup_Setting/Button_Lobby", "wait 0.1");
            Assert.True(Open("L/LevelPopup/Level5") && !Open("JSceneManager/GameScene"));
            Do("click L/LevelPopup/Level5/Level_1", "wait 0.4");
            Played(1, 1);

            // With stage=2 in the query string, reaching the main popup opens stage 2's Level3
            // popup instead.
            Lobby("http://x/?stage=2");
            ToMain();
            Assert.True(Open("L/LevelPopup/Level3") && !Open("L/MainPopup"));
        }

        [Fact]
        public void StageGradeIsTheAverageOfItsLevelsStarsAndAnyStarShowsOne()
        {
            Lobby();
            // Stage 1's stars 3, 3, 3, 3, 0 sum to 12 over 5 levels, an average of 2.4 shown as 2.
            // Stage 2's one star over its 3 levels averages about 0.33, yet it shows 1.
            int[] stars = { 3, 3, 3, 3, 0 };
            for (int i = 0; i < 5; i++)
            {
                GetLevelInfos(1)[i].StarCount = stars[i];
            }
            GetLevelInfos(2)[0].StarCount = 1;
            GetLevelInfos(2)[3].StarCount = GetLevelInfos(2)[4].StarCount = 3; // stage 2 has 3 levels: these count for nothing
            // With a star and an unlocked second level in stage 2, its list entry opens.
            GetLevelInfos(2)[1].IsUnlock = true;
            StageList();
            Assert.Equal(2, Stars(Stage(0).Grades));
            Assert.Equal(1, Stars(Stage(1).Grades));
            Assert.True(Btn("L/StagePopup/List/#1").interactable && !Stage(1).Lock.activeSelf);
        }

        [Fact]
        public void DeveloperModeOpensEveryStageAndLevel()
        {
            Lobby();
            // DeveloperMode opens locked stage 2 and its last level, which then starts as 2-3.
            DpRoot.Instance.Setting.DeveloperMode = true;
            StageList();
            Assert.True(Btn("L/StagePopup/List/#1").interactable && !Stage(1).Lock.activeSelf);
            Do("click L/StagePopup/List/#1");
            Assert.True(Btn("L/LevelPopup/Level3/Level_3").interactable && !Level("Level3/Level_3").Lock.activeSelf);
            Do("click L/LevelPopup/Level3/Level_3", "wait 0.4");
            Played(2, 3);
        }
    }
}
