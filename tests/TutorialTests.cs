/*
 * Plays the dino game's tutorial through text commands passed to Program.Run (click, drag, mouse,
 * press, release, wait) and checks the outcome through singleton instances and objects found by
 * scene path. Enter starts a fresh guest and accepts the tutorial. ToStep replays Enter and the
 * inputs of earlier steps, so each step test begins at its own step. Lines advances the dialog,
 * and Turn with End turns the placed block by moving the mouse around it. State lives in static
 * singletons and the server fixture, so each game test rebuilds its game through Enter, while the
 * window test builds its own objects after Engine.Reset.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensator.DinoPhysics;

namespace Game.Tests
{
    // The DinoPhysics tutorial as a new player meets it: lobby question, five steps, quitting; and the tutorial window.
    public class TutorialTests
    {
        /// <summary>
        /// L and G end in "/" so that a child name can be appended; Bag is the first inventory slot
        /// and Egg the egg group, both under G.
        /// </summary>
        const string L = "JSceneManager/LobbyScene/Window_Lobby/", G = "JSceneManager/GameScene/Window_MainGame/";
        const string Bag = G + "Inventory_Area/Inventory/Viewport/Content/#0", Egg = G + "Inventory_Area/EggGroup/";

        static TutorialTests()
        {
            // Reading Server in the static constructor makes GameServerFixture initialize before
            // any test of this class runs.
            _ = GameServerFixture.Server;
        }

        static DpWindow_MainGame W => DpWindow_MainGame.Instance;
        static Transform Put => DpStageGameLevel.Instance.UserPutObjRoot;
        static bool Tutorial => DpWindow_Lobby.Instance.BaseSetting.isTutorial;

        /// <summary>
        /// Lines run one after another in the order given; the value Program.Run returns is
        /// dropped.
        /// </summary>
        static void Run(params string[] lines) => Array.ForEach(lines, l => Program.Run(l));

        // A click shows the typed line whole, the next goes on.
        static void Lines(int n)
        {
            // Two clicks per line, so Lines(5) sends ten clicks.
            for (int i = 0; i < 2 * n; i++)
            {
                Run("click " + G + "Popup_Tutorial/BlockRaycast");
            }
        }

        // A new guest: Game start logs in, the lobby asks, Yes opens level 1-1 with the tutorial.
        static void Enter()
        {
            // Login state is static, so it is cleared here; the lobby then treats the player as a
            // new guest even after an earlier test logged in.
            NetworkManager.isLogin = false;
            NetworkManager.uuid = "";
            Scenes.Start("dino");
            Run("click " + L + "Button_GameStart", "wait 0.1");
            // Fails here, before Yes is clicked, if the lobby did not ask about the tutorial.
            Assert.True(Program.Find(L + "TutorialPopup").activeSelf);
            Run("click " + L + "TutorialPopup/Button_Yes", "wait 0.1");
        }

        // Plays up to the wait of step 0 (placing), 1 (turning) or 2 (egg).
        static void ToStep(int step)
        {
            Enter();
            Run("wait 1.1");
            Lines(5);
            if (step > 0)
            {
                // (-6.2, 0.5) is the spot the placing step accepts; End uses the same point as the
                // block's centre.
                Run("drag " + Bag + " -6.2 0.5", "wait 1.1");
                Lines(4);
            }
            if (step > 1)
            {
                // 40 degrees is past the 30 degrees the turning step needs.
                Turn(40);
                Run("wait 1.1");
                Lines(4);
            }
        }

        // Presses the placed block's left end (the glow spot when unturned) and turns the block from one angle to another.
        static void Turn(float to, float from = 0)
        {
            Run("mouse " + End(from), "press", "mouse " + End(to), "release", "wait 0.1");
        }

        static string End(float deg)
        {
            // An angle of 180 + deg puts deg 0 at the left end: with radius 0.8 around (-6.2,
            // 0.5), End(0) is (-7.0, 0.5) and End(90) is (-6.2, -0.3).
            double a = (180 + deg) * Math.PI / 180;
            // Invariant formatting always writes a dot as the decimal separator, whatever the
            // culture, so the mouse command gets the same numbers everywhere.
            return FormattableString.Invariant($"{-6.2 + 0.8 * Math.Cos(a)} {0.5 + 0.8 * Math.Sin(a)}");
        }

        [Fact]
        public void TutorialRunsFromStartToEnd()
        {
            Enter();
            Text dialog = W.Popup_Tutorial.Dialog;
            Assert.True(Tutorial && W.Popup_Tutorial.Root.activeSelf);
            Assert.False(Program.Find(G + "Button_Play").GetComponent<Button>().interactable);
            // After 1.5 s the line is still being typed: some text shows, but not all of
            // DialogText.
            Run("wait 1.5");
            Assert.True(dialog.text.Length > 0 && dialog.text != W.Popup_Tutorial.DialogText);
            Run("click " + G + "Popup_Tutorial/BlockRaycast");
            Assert.Equal(W.Popup_Tutorial.DialogText, dialog.text);
            // The game timer stays at 60 while the tutorial holds the level.
            Assert.Equal(60f, DpNetDataCenter.GameTimer);
            // This click and Lines(4) finish the placing step's five lines, the same ten clicks as
            // Lines(5) in ToStep.
            Run("click " + G + "Popup_Tutorial/BlockRaycast");
            Lines(4);
            Run("drag " + Bag + " -6.2 0.5", "wait 1.1");
            Lines(4);
            Turn(40);
            Run("wait 1.1");
            Lines(4);
            // Egg #0 is the choice that passes the egg step, as the egg test checks.
            Run("click " + Egg + "Button_EggGroup", "click " + Egg + "EggList/Content/#0", "wait 1.1");
            Lines(2);
            Run("wait 1.1");
            Lines(5);
            Run("wait 0.1");
            // Once the last line is done, the tutorial tears itself down: flag off, popup
            // destroyed (Unity's == null holds for destroyed objects), placed blocks gone, Play
            // and the inventory available.
            Assert.False(Tutorial);
            Assert.True(W.Popup_Tutorial.Root == null);
            Assert.Equal(0, Put.childCount);
            Assert.True(Program.Find(G + "Button_Play").GetComponent<Button>().interactable);
            Assert.True(Program.Find(G + "Inventory_Area/Inventory/Viewport").activeSelf);
            // The timer only starts counting down once the tutorial has ended.
            Run("wait 2");
            Assert.True(DpNetDataCenter.GameTimer < 59);
        }

        [Fact]
        public void PlacingPassesOnlyWithinOneUnitOfTheTarget()
        {
            ToStep(0);
            Assert.True(Program.Find(G + "Popup_Tutorial/Tutorial_Block/TargetPos").activeSelf);
            // (-6.2, -0.7) is 1.2 below the target, so the block goes back to the bag, whose stack
            // shows 1 again, and the step stays open.
            Run("drag " + Bag + " -6.2 -0.7", "wait 0.1");
            Assert.Equal(0, Put.childCount);
            Assert.Equal("1", Program.Find(Bag + "/Stack").GetComponent<Text>().text);
            Assert.True(W.Popup_Tutorial.Tutorials[0].activeSelf);
            // (-5.4, 0.9) is √(0.8² + 0.4²) ≈ 0.89 from the target, inside one unit, so the block
            // stays and the step closes.
            Run("drag " + Bag + " -5.4 0.9", "wait 0.1");
            Assert.Equal(1, Put.childCount);
            Assert.False(W.Popup_Tutorial.Tutorials[0].activeSelf);
            // A placed tutorial block can no longer be dragged.
            Assert.False(Put.GetChild(0).GetComponent<DpStageUnit>().UnitSetting.Draggable);
        }

        [Fact]
        public void TurningPassesAtThirtyDegreesEitherWay()
        {
            ToStep(1);
            DpStageUnit unit = Put.GetChild(0).GetComponent<DpStageUnit>();
            Assert.True(unit.UnitSetting.Rotatable);
            // 20 degrees is short of 30, so the block stays turnable.
            Turn(20);
            Assert.True(unit.UnitSetting.Rotatable);
            // Pressing where the end now sits (20) and moving it to -35 leaves the block 35
            // degrees the other way, which passes and locks turning.
            Turn(-35, 20);
            Assert.False(unit.UnitSetting.Rotatable);
        }

        [Fact]
        public void EggStepPassesOnlyOnPlasticAsItsLineAsks()
        {
            ToStep(2);
            GameObject blocker = Program.Find(G + "Popup_Tutorial/BlockRaycast");
            // The ball starts as rubber; choice #1 leaves the dialog blocker off, while #0 turns
            // it back on.
            Assert.Equal(ePhysicsMaterialType.Rubber, DpStageGameLevel.Instance.MainBalls[0].MaterialType);
            Run("click " + Egg + "Button_EggGroup", "click " + Egg + "EggList/Content/#1", "wait 0.1");
            Assert.False(blocker.activeSelf);
            Run("click " + Egg + "Button_EggGroup", "click " + Egg + "EggList/Content/#0", "wait 0.1");
            Assert.True(blocker.activeSelf);
        }

        [Fact]
        public void QuitGoesToTheLobbyWithTheTutorialReleased()
        {
            ToStep(1);
            // Skip quits from the middle of the turning step.
            Run("click " + G + "Popup_Tutorial/Button_Skip", "wait 0.1");
            // Find takes the path without its trailing slash.
            Assert.True(Program.Find(L.TrimEnd('/')).activeInHierarchy);
            Assert.False(Program.Find(G.TrimEnd('/')).activeInHierarchy);
            Assert.False(Tutorial);
            Assert.Equal(0, Put.childCount);
            // After quitting, placed blocks are cleared and the time scale is back at 1.
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void TutorialWindowShowsOnePopupAtATime()
        {
            // Builds a bare window tree after Engine.Reset, with no game scene involved.
            Engine.Reset();
            var root = new GameObject("Window_Tutorial");
            GameObject a = Build.Go("A", root.transform), b = Build.Go("B", Build.Go("Group", root.transform).transform);
            a.SetActive(false);
            b.SetActive(false);
            var w = root.AddComponent<DpWindow_Tutorial>();
            w.Open("A");
            Assert.True(a.activeSelf);
            // Popup paths are relative to the window root, and opening B closes the open A.
            w.Open("Group/B");
            Assert.True(b.activeSelf && !a.activeSelf);
            w.ClosePopup();
            Assert.False(b.activeSelf);
            w.Open("A");
            // Starting the game level closes whichever popup is open.
            w.OnStartGameLevel();
            Assert.False(a.activeSelf);
        }
    }
}
