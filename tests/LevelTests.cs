/*
 * Plays levels through the dino scene's game window, the DpStageGameLevel instance and the static
 * DpNetDataCenter values. Open clears the static placed-block list and ball material, logs in as a
 * guest, sets stage 1 and the level, then changes to GameScene and waits a tenth of a second. Do
 * splits its lines on newlines and expands the " G/" and " L/" prefixes into full scene paths, so
 * a constant such as Gems can hold two commands. Dispose resets timeScale, which the help and
 * setting popups set to zero.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensator;
using Zensator.DinoPhysics;
using static Zensator.DinoPhysics.DpNetDataCenter;
using D = Zensator.DinoPhysics.DpStageGameLevel.NStageObjectData;
using M = Zensator.DinoPhysics.ePhysicsMaterialType;
using S = Zensator.DinoPhysics.ePhysicsObjectScale;

namespace Game.Tests
{
    // A DinoPhysics level as the dino scene joins it, opened the way the lobby's level button does.
    public class LevelTests : IDisposable
    {
        /// <summary>
        /// E and Inv begin with a space so they can be appended to a command word. E.Substring(3)
        /// drops " G/", leaving "Inventory_Area/EggGroup/" for Text, which adds G itself.
        /// </summary>
        const string G = "JSceneManager/GameScene/Window_MainGame/", Bag = G + "Inventory_Area/Inventory/Viewport/Content", E = " G/Inventory_Area/EggGroup/", Inv = " G/Inventory_Area/Inventory";
        /// <summary>
        /// Gems holds two touch commands joined by a newline, which Do splits.
        /// </summary>
        const string Play = "click G/Button_Play", R = "Popup_Result", Nest = "touch L/Nest/GameClear L/Egg", Gems = "touch L/Gem_Blue L/Egg\ntouch L/#3 L/Egg";

        static DpWindow_MainGame W => DpWindow_MainGame.Instance;
        static DpStageGameLevel Lv => DpStageGameLevel.Instance;
        static GameObject Rot => W.Mouse_Icons.Icon_Rotating;
        static bool Next => W.Popup_Result.NextLevelButton.interactable;
        static string Page => W.Popup_Help._currentPage.text;
        /// <summary>
        /// Stars counts the result popup's grade images that are active.
        /// </summary>
        static int Stars => W.Popup_Result.GradeImages.Count(i => i.gameObject.activeSelf);

        static void Open(int level)
        {
            // This level state is static and survives a scene restart, so it is reset here;
            // otherwise blocks or a material from one test would reach the next.
            DpStageGameLevel.UserPutObjDatas.Clear();
            DpStageGameLevel.UserBallMaterialType = M.None;
            NetworkManager.isGuestLogin = true;
            Scenes.Start("dino");
            DpNetDataCenter.Stage = 1;
            GameLevel = level;
            JSceneManager.Instance.ChangeScene("GameScene").WrapErrors();
            Do("wait 0.1");
        }

        public void Dispose() => Time.timeScale = 1;

        static void Do(params string[] lines) => Array.ForEach(string.Join("\n", lines).Split('\n'), l => Program.Run(l.Replace(" G/", " " + G).Replace(" L/", " JSceneManager/GameScene/#3/")));
        static string Text(string path) => Program.Find(G + path).GetComponent<Text>().text;
        static string[] Info(params string[] n) => n.Select(x => Text("Information/" + x)).ToArray();
        static bool On(string path) => Program.Find(G + path).activeSelf;
        /// <summary>
        /// Reads each bag entry's stack text in order, and an entry drops out once its last block
        /// is placed. In the block test, counts 2 and 1 become 1 and 1 after one Place, then just 1
        /// after a second Place from entry #0.
        /// </summary>
        static string[] Counts() => Program.Find(Bag).GetComponentsInChildren<DpListItem_PhysicsObject>().Select(i => i.StackText.text).ToArray();
        static Transform Put => Lv.UserPutObjRoot;
        /// <summary>
        /// Drags the first bag entry to world point (x, 0).
        /// </summary>
        static void Place(float x) => Do($"drag {Bag}/#0 {x} 0");

        [Fact]
        public void LevelOpensWithNumberTimeCountersBagEggsAndBackground()
        {
            Open(2);
            // Level 2 opens labelled "1-2" with 59 seconds shown as "0 : 59". The bag has entries
            // of 2 and 1, there are two egg materials and a rubber ball, and the state is
            // UserEdit.
            Assert.Equal(new[] { "1-2", "0 : 59", "0", "0", "0" }, Info("Level", "Timer", "Score", "Diamond_Blue", "Diamond_Red"));
            Assert.Equal(new[] { "2", "1" }, Counts());
            Assert.Equal((2, M.Rubber), (W.EggMaterialList.ListRoot.childCount, Lv.MainBalls[0].MaterialType));
            Assert.Contains(W.Background.SubRoot.GetComponent<SpriteRenderer>().sprite, W.Background.SubSprites);
            Assert.Equal(eGameState.UserEdit, GameState);
        }

        [Fact]
        public void BlocksArePlacedMovedTurnedReturnedAndCleared()
        {
            Open(2);
            // Dropping the bag entry back on the inventory places nothing.
            Do($"drag {Bag}/#0" + Inv);
            Assert.Equal(0, Put.childCount);
            Place(-3);
            Assert.Equal(new[] { "1", "1" }, Counts());
            Transform b = Put.GetChild(0);
            var fx = b.GetComponent<DpStageUnit>().FXs;
            // A placed block starts with two effects, and they are gone after 3.1 seconds.
            Assert.Equal((new Vector3(-3, 0, 0), 2), (b.position, fx.Count));
            Do("wait 3.1");
            Assert.Empty(fx);
            // Pressing on the block and moving it shows the dragging icon. A press at (1.8, 1),
            // beside the block's new centre, followed by a move shows the rotating icon at the
            // mouse. The release leaves the block at (1, 1) turned 90 degrees.
            Do("mouse -3 0", "press", "mouse 1 1");
            Assert.True(W.Mouse_Icons.Icon_Dragging.activeSelf);
            Do("release", "mouse 1.8 1", "press", "mouse 1 2");
            Assert.True(Rot.activeSelf && Rot.transform.position == new Vector3(1, 2, 0));
            Do("release");
            Assert.Equal((new Vector3(1, 1, 0), 90f), (b.position, MathF.Round(b.eulerAngles.z)));
            // Dragging the placed block onto the inventory returns it, so the first count is back
            // to 2.
            Do("mouse 1 1", "press", "mouse" + Inv, "release");
            Assert.Equal(new[] { "2", "1" }, Counts());
            Place(-3);
            Place(2);
            Assert.Equal(new[] { "1" }, Counts());
            fx = Put.GetChild(1).GetComponent<DpStageUnit>().FXs;
            Assert.Equal(2, fx.Count);
            Do("wait 3.1");
            Assert.Empty(fx);
            // Trash clears the placed blocks. Once Play has started, Place adds nothing and the
            // counts stay at 2 and 1.
            Do("click G/Trash");
            Do(Play);
            Place(0);
            Assert.Equal(new[] { "2", "1" }, Counts());
            Assert.Equal(0, Put.childCount);
        }

        [Fact]
        public void EggListOpensOnlyWhileEditingAndGivesTheBallItsMaterial()
        {
            Open(1);
            // Choosing the first egg entry gives the ball Plastic, puts the material's label on
            // the group button and closes the list. After Play the button no longer opens it.
            Do("click" + E + "Button_EggGroup");
            Assert.True(W.EggMaterialList.ListGroupRoot.activeSelf);
            Do("click" + E + "EggList/Content/#0");
            Assert.Equal((M.Plastic, "플라스틱", false), (Lv.MainBalls[0].MaterialType, Text(E.Substring(3) + "Button_EggGroup/Text"), W.EggMaterialList.ListGroupRoot.activeSelf));
            Do(Play, "click" + E + "Button_EggGroup");
            Assert.False(W.EggMaterialList.ListGroupRoot.activeSelf);
        }

        [Fact]
        public void TimeCountsDownWhileEditingAndPlaysAtZero()
        {
            Open(1);
            // Twenty seconds of editing take the timer from 59 to 39. Forty more bring it to zero,
            // the level starts playing on its own, and the pause button shows.
            Do("wait 20");
            Assert.Equal("0 : 39", Info("Timer")[0]);
            Do("wait 40");
            Assert.Equal((eGameState.Playing, true, 0f), (GameState, On("Button_Pause"), GameTimer));
        }

        [Fact]
        public void PlayAndPauseRunAndStopUnitsAndSwapButtons()
        {
            Open(1);
            Place(-3);
            Rigidbody2D egg = Lv.MainBalls[0].Rigidbody;
            // The egg's Rigidbody2D is not simulated while editing. Play turns simulation on and
            // swaps the Play button for Pause.
            Assert.False(egg.simulated);
            Do(Play);
            Assert.True(egg.simulated && On("Button_Pause") && !On("Button_Play"));
            // While playing, dragging a placed block leaves it at (-3, 0).
            Do("mouse -3 0", "press", "mouse 1 1", "release");
            Assert.Equal(new Vector3(-3, 0, 0), Put.GetChild(0).position);
            Do("click G/Button_Pause");
            Assert.True(!egg.simulated && !On("Button_Pause") && On("Button_Play"));
        }

        [Fact]
        public void GemsAddToScoreAndCounters()
        {
            Open(1);
            Do(Play, Gems);
            // The two gems give 1100 points and one on each diamond counter, and one DpGameItem
            // remains in the level.
            Assert.Equal(new[] { "1100", "1", "1" }, Info("Score", "Diamond_Blue", "Diamond_Red"));
            Assert.Single(Lv.GetComponentsInChildren<DpGameItem>());
        }

        [Fact]
        public void NestShowsResultLaterAndTellsTheServerForAPlayer()
        {
            // Touching Server makes sure the shared server runs before the level opens. With the
            // guest flag cleared and a user number set, the console output captured by swapping
            // Console.Out must contain {"code":1}.
            _ = GameServerFixture.Server;
            Open(1);
            NetworkManager.isGuestLogin = false;
            NetworkManager.userNo = "1001";
            TextWriter Out = Console.Out, log = new StringWriter();
            Console.SetOut(log);
            // 0.7 seconds after reaching the nest the result popup is still hidden, and it appears
            // one second later. The remaining time of 39 seconds matches the 20 seconds spent
            // editing; two stars are lit and level 2 is unlocked.
            Do("wait 20", Play, Gems, Nest, "wait 0.7");
            Console.SetOut(Out);
            Assert.Contains("{\"code\":1}", log.ToString());
            Assert.False(On(R));
            Do("wait 1");
            Assert.True(On(R) && On(R + "/Title_Clear") && Next);
            Assert.Equal(("1100", "0 : 39"), (Text(R + "/Score"), Text(R + "/RemainTime")));
            Assert.Equal(2, Stars);
            Assert.True(GetLevelInfos(1)[1].IsUnlock);
            Open(1);
            // Touching GameOver fails the level: the fail title shows, Next is disabled and no
            // stars are lit.
            Do(Play, "touch L/GameOver L/Egg", "wait 1");
            Assert.True(On(R + "/Title_Fail") && !Next);
            Assert.Equal(0, Stars);
        }

        [Fact]
        public void RetryKeepsPlacedBlocksNextOpensTheNextLevelLobbyForgets()
        {
            Open(1);
            Place(-3);
            // After Retry the result popup is hidden and the block placed before stays at (-3, 0),
            // with no bag entries left.
            Do(Play, Nest, "click G/Button_Setting", "click G/Popup_Setting/Button_Retry", "wait 1");
            Assert.False(On(R));
            Assert.Equal((1, new Vector3(-3, 0, 0), 0), (Put.childCount, Put.GetChild(0).position, Counts().Length));
            // Next opens "1-2" with nothing placed. Going back to the lobby from settings after
            // placing a block empties UserPutObjDatas and leaves timeScale at 1.
            Do(Play, Nest, "wait 1", "click G/Popup_Result/Button_Next", "wait 0.1");
            Assert.Equal(("1-2", 0, false), (Info("Level")[0], Put.childCount, On(R)));
            Place(-3);
            Do(Play, "click G/Button_Setting", "click G/Popup_Setting/Button_Lobby", "wait 0.1");
            Assert.Empty(DpStageGameLevel.UserPutObjDatas);
            Assert.True(Program.Find("JSceneManager/LobbyScene").activeSelf && Time.timeScale == 1);
        }

        [Fact]
        public void HelpPagesSettingsAndHint()
        {
            const string P = "click G/Popup_Help/Page_ObjectExplain/Button_";
            Open(1);
            // Help pauses the game: after five seconds the timer still reads "0 : 59" and
            // timeScale is 0.
            Do("click G/Button_Help", "wait 5");
            Assert.Equal(("0 : 59", 0f), (Info("Timer")[0], Time.timeScale));
            // Prev on page 1 stays at "1 / 3", and three Nexts stop at "3 / 3", so the pages do
            // not wrap.
            Do("click G/Popup_Help/Page_Select/Button_ObjectExplain", P + "Prev");
            Assert.Equal("1 / 3", Page);
            Do(P + "Next", P + "Next", P + "Next");
            Assert.Equal(("3 / 3", true), (Page, W.Popup_Help._ObjectExplainPages[2].activeSelf));
            Do("click G/Popup_Help/Button_Close", "click G/Button_Setting");
            Assert.Equal((0f, true), (Time.timeScale, On("Popup_Setting")));
            // Closing settings brings timeScale back to 1, and Hint shows the level's hint object.
            // Once the level is playing, Help no longer opens.
            Do("click G/Popup_Setting/Button_Close", "click G/Button_Hint");
            Assert.Equal((1f, false, true), (Time.timeScale, On("Popup_Setting"), Lv.Hint.activeSelf));
            Do(Play, "click G/Button_Help");
            Assert.False(On("Popup_Help"));
        }

        [Fact]
        public void StarsFollowTheShareOfGemsAndTheTimeShowsMinutesAndSeconds()
        {
            Open(1);
            // With 10 gems in the level, 10 collected gives 3 stars, 6 gives 2, 3 gives 1 and 2
            // gives none. SetActive(true, true) redraws the result each time.
            Lv.AllGemCount = 10;
            foreach ((int gems, int stars) in new[] { (10, 3), (6, 2), (3, 1), (2, 0) })
            {
                Diamond_Blue = gems;
                W.Popup_Result.SetActive(true, true);
                Assert.Equal(stars, Stars);
            }
            // After GameTimer is set, an empty command lets the window redraw the timer. 125.9
            // seconds shows as "2 : 05", so the fraction is dropped and seconds get two digits.
            foreach ((float t, string text) in new[] { (125.9f, "2 : 05"), (60f, "1 : 00"), (9f, "0 : 09") })
            {
                GameTimer = t;
                Do("");
                Assert.Equal(text, Info("Timer")[0]);
            }
        }

        [Fact]
        public void BagCountsLeaveOutBlocksAlreadyPlaced()
        {
            Open(2);
            // Recording a Small Plastic block as already placed and rebuilding the list removes
            // the entry that held 1, leaving only "2".
            DpStageGameLevel.UserPutObjDatas.Add(new D { ObjectType = ePhysicsObjectType.Block, MaterialType = M.Plastic, ObjectScale = S.Small });
            W.InitPhysicsObjectList(Lv);
            Do("");
            Assert.Equal(new[] { "2" }, Counts());
        }
    }
}
