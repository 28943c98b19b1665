/*
 * Tests the Zensator pieces the game is built on: scene manager and scenes, windows with their
 * button locks and focus, list items, the loading bar, the asset caches, the net data center, the
 * scheduler and sound. Each test starts with Engine.Reset and builds its own small object tree
 * with the Build helpers, because singletons, events and caches are static and would otherwise
 * carry over. LogScene writes "+name" and "-name" to a shared list as it is enabled and disabled,
 * so tests can check the order in which scenes switch. GameScene starts the main game music when
 * it is enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zensator;
using Zensator.DinoPhysics;
using static Zensator.JWindow_base;
using static Zensator.DinoPhysics.DpAssetManager;
using static Zensator.DinoPhysics.DpNetDataCenter;
using eItemType = Zensator.DinoPhysics.DpGameItem.eItemType;

namespace Game.Tests
{
    public class ZensatorTests
    {
        public class LogScene : JScene
        {
            /// <summary>
            /// Shared by all LogScene instances; Scenes clears it before each build.
            /// </summary>
            public static List<string> Log = new List<string>();
            public override void OnEnable() { base.OnEnable(); Log.Add("+" + Name); }
            public override void OnDisable() { Log.Add("-" + Name); }
        }

        public class GameScene : JScene
        {
            /// <summary>
            /// Lets the sound test see the music change when the game scene is entered.
            /// </summary>
            public override void OnEnable() { JSoundManager.Instance.PlayBGM(DpBase.Sound_MainGameBGM); base.OnEnable(); }
        }

        // Its Awake runs before its scenes wake, as in a scene load.
        static JSceneManager Scenes(params (string Name, Type Type)[] scenes)
        {
            LogScene.Log.Clear();
            Engine.Reset();
            var go = new GameObject("SM");
            // With the parent inactive, the scenes are created without waking, and the manager's
            // Awake waits until the parent is activated below, once all scenes exist.
            go.SetActive(false);
            Array.ForEach(scenes, s => Build.Go(s.Name, go.transform, s.Type));
            var sm = go.AddComponent<JSceneManager>();
            go.SetActive(true);
            return sm;
        }

        static JWindow_base Window(string name, Transform parent) => Build.Ui(name, parent).AddComponent<JWindow_base>();

        static Button Btn(string name, Transform parent) => Build.Ui(name, parent).AddComponent<Button>();

        [Fact]
        public void SceneManagerShowsOneSceneAtATime()
        {
            var sm = Scenes(("A", typeof(LogScene)), ("LogScene", typeof(LogScene)));
            // Both scenes are LogScenes, named A and LogScene.
            var b = sm.FindScene("LogScene");
            // No scene is active until the first change.
            Assert.True(sm.ActiveScene == null && !b.gameObject.activeSelf);
            Action ok = () => LogScene.Log.Add("ok");
            Assert.True(sm.ChangeScene("A", ok).Result);
            // The generic change picks the scene named LogScene, not A, as the log shows below.
            Assert.True(sm.ChangeScene<LogScene>(ok).Result);
            // Changing to the scene that is already active returns false and does not run the
            // callback.
            Assert.False(sm.ChangeScene(b, ok).Result);
            // Callbacks run after the new scene is enabled, and the old scene is disabled before
            // the new one is enabled.
            Assert.Equal(new[] { "+A", "ok", "-A", "+LogScene", "ok" }, LogScene.Log);
            Assert.True(b.gameObject.activeSelf && sm.ActiveScene == b);
            // Console output is captured to check the error written for an unknown scene name.
            var log = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(log);
            Assert.False(sm.ChangeScene("X").Result);
            Console.SetOut(stdout);
            Assert.Contains("Error: NULL scene", log.ToString());
            Assert.Contains(sm.GetFirstScene(), sm.Scenes.Values);
            var a = new GameObject("A").AddComponent<JScene>();
            // Adding another scene named A replaces the old A, so the count stays at 2.
            sm.AddScene(a);
            Assert.True(sm.FindScene("A") == a && sm.Scenes.Count == 2);
            sm.RemoveScene(a);
            // Unity destroys objects at the end of a frame, so a frame passes before the check; a
            // == null then holds because Unity compares destroyed objects equal to null.
            Engine.Frame();
            Assert.True(sm.FindScene("A") == null && a == null);
        }

        [Fact]
        public void SceneIsCurrentWhenEnabledLastAndKeepsGroups()
        {
            Engine.Reset();
            var a = new GameObject("A").AddComponent<JScene>();
            // The scene enabled last, B, becomes Current.
            Assert.Same(new GameObject("B").AddComponent<JScene>(), JScene.Current);
            a.AddGroupGameObject("G");
            var g = a.GetGroupGameObject("G");
            var c = new GameObject("C");
            // A group is a child object of the scene; an unknown group name gives null.
            Assert.True(g.transform.parent == a.transform && a.GetGroupGameObject("X") == null);
            a.AttachToGroup("G", c);
            Assert.Same(g.transform, c.transform.parent);
            a.ClearGroups();
            Engine.Frame();
            // Clearing groups destroys them together with the objects attached to them.
            Assert.True(a.GetGroupGameObject("G") == null && g == null && c == null);
        }

        [Fact]
        public void WindowOpensClosesTogglesMovesAndComesToTheFront()
        {
            Engine.Reset();
            // The canvas carries a JWindowManager, and both windows are its children.
            var canvas = Build.Ui("Canvas", null, typeof(JWindowManager)).transform;
            JWindow_base w1 = Window("W1", canvas), w2 = Window("W2", canvas);
            w1.Close();
            Assert.False(w1.gameObject.activeSelf);
            w1.Open();
            // ToggleOpenClose returns whether the window is open afterwards: an open window closes
            // and returns false, then opens and returns true.
            Assert.True(!w1.ToggleOpenClose() && w1.ToggleOpenClose() && w1.gameObject.activeSelf);
            Assert.True(w1.ToggleOpenClose(w2.gameObject) && !w1.ToggleOpenClose(w2.gameObject));
            w1.SetPosition(new Vector3(5, 6, 0));
            Assert.Equal(new Vector2(5, 6), w1.RectTransform.anchoredPosition);
            JWindow_base focused = null;
            Action<JWindow_base> onFocus = x => focused = x;
            // OnFocusWindow is static, so the handler is removed right after the click to keep it
            // out of later tests.
            OnFocusWindow += onFocus;
            Program.Run("click Canvas/W1");
            OnFocusWindow -= onFocus;
            // Clicking W1 raises focus for it and makes it the last child, drawn in front.
            Assert.True(focused == w1 && canvas.GetChild(1) == w1.transform);
        }

        [Fact]
        public void WindowButtonsLockAndGoOffByGroup()
        {
            Engine.Reset();
            var w = Window("W", null);
            var b = Btn("B", Build.Ui("G1", w.transform).transform);
            int errors = 0;
            // Locking disables the button under the window; after 0.1 s the lock times out, the
            // button comes back and the callback runs once.
            long id = w.ButtonLock(0.1f, () => errors++);
            Assert.False(b.interactable);
            Engine.Wait(0.12f);
            Assert.True(b.interactable && errors == 1);
            Assert.True(w.ButtonUnlock(id));
            // Lock without a time; unlocking by id gives the button back, and the callback never
            // runs, even after 10.1 s.
            id = w.ButtonLock(() => errors++);
            Assert.False(b.interactable);
            Assert.False(w.ButtonUnlock(id));
            Assert.True(b.interactable);
            Engine.Wait(10.1f);
            Assert.Equal(1, errors);
            // Clicks need an EventSystem.
            new GameObject("ES", typeof(EventSystem));
            Button a = Btn("A", b.transform.parent), c = Btn("C", Build.Ui("G2", w.transform).transform);
            Program.Run("click W/G1/A");
            // After a click on A in G1, DisableGroupButton turns off A and B in G1 but leaves C in
            // G2, and EnableGroupButton turns them back on.
            w.DisableGroupButton();
            Assert.True(!a.interactable && !b.interactable && c.interactable);
            w.EnableGroupButton();
            Assert.True(a.interactable && b.interactable);
        }

        [Fact]
        public void ListItemsAreAddedListedRemovedAndCleared()
        {
            Engine.Reset();
            // Each list item is a copy of this prefab, added as a child of the list.
            var prefab = Build.Prefab("T/Item", typeof(JListItem_base));
            var list = new GameObject("List").transform;
            for (int i = 0; i < 3; i++)
            {
                AddListItem<JListItem_base>(prefab, list).name = "" + i;
            }
            string Names() => string.Concat(GetListItems<JListItem_base>(list).Select(x => x.name));
            Assert.Equal("012", Names());
            // Removal picks items by predicate and takes effect after a frame, when Unity destroys
            // them.
            RemoveListItem<JListItem_base>(list, x => x.name == "1");
            Engine.Frame();
            Assert.Equal("02", Names());
            ClearListItem(list);
            Engine.Frame();
            Assert.Equal(0, list.childCount);
        }

        [Fact]
        public void LoadingBarShowsTheProgress()
        {
            Engine.Reset();
            var w = new GameObject("Loading").AddComponent<JWindow_Loading>();
            w.LoadingSlider = new GameObject("Bar").AddComponent<Slider>();
            w.LoadingPercent = new GameObject("Text").AddComponent<Text>();
            // 0.456 goes to the slider unchanged, and 45.6 percent is shown rounded, as "46 %".
            w.SetProgress(0.456f);
            Assert.Equal(0.456f, w.LoadingSlider.value);
            Assert.Equal("46 %", w.LoadingPercent.text);
        }

        [Fact]
        public void AssetManagerCachesAndClearsOnlyPrefabs()
        {
            Engine.Reset();
            var p = Build.Prefab("T/P");
            var s = Build.Art("T/S");
            // An unregistered path loads as null.
            Assert.Null(LoadAsset("T/M"));
            Assert.True(LoadAsset("T/P") == p && LoadSprite("T/S") == s);
            // The resources change under the cache: T/M is now registered, while T/P and T/S are
            // not.
            Resources.Register("T/M", p);
            Resources.Register("T/P", null);
            Resources.Register("T/S", null);
            // T/M still loads as null, so the first miss was cached, and T/P still instantiates
            // from the cache.
            var missing = LoadAsset("T/M");
            var clone = DpAssetManager.Instantiate("T/P");
            ClearGameAssets();
            // After ClearGameAssets, T/M loads anew and gives p, but the sprite cache was kept, so
            // T/S still gives s although it is unregistered.
            var m = LoadAsset("T/M");
            var sprite = LoadSprite("T/S");
            // The static caches are emptied so later tests start clean.
            Assets.Clear();
            Sprites.Clear();
            Assert.True(missing == null && clone.name == "P(Clone)" && m == p && sprite == s);
        }

        [Fact]
        public void NetDataCenterServesStagesAndItemData()
        {
            Engine.Reset();
            var root = new GameObject("DpRoot").AddComponent<DpRoot>();
            var blue = new DpDataInfo_Item { ItemType = eItemType.BlueGem };
            root.DataInfo_Items = new[] { new DpDataInfo_Item { ItemType = eItemType.RedGem }, blue };
            // Stages 1 to 6 give six distinct infos.
            Assert.Equal(6, Enumerable.Range(1, 6).Select(GetStageInfo).Distinct().Count());
            // The first level of stage 1 is unlocked; that of stage 6 is not.
            Assert.True(GetStageInfo(1).LevelInfos[0].IsUnlock && !GetStageInfo(6).LevelInfos[0].IsUnlock);
            // GetItem finds the data entry on DpRoot by item type.
            Assert.Same(blue, GetItem(eItemType.BlueGem).DataInfo);
        }

        [Fact]
        public void SchedulerAndSoundWorkAsTheGameUsesThem()
        {
            Engine.Reset();
            int ran = 0;
            var e = JScheduler.Instance.Schedule(0.3f, () => ran++);
            // The event at 0.1 s with argument 10 is stopped at once, so ran never gains 10.
            JScheduler.Instance.Schedule(0.1f, n => ran += n, 10).Stop();
            // With the time scale at 0 the scheduler's clock does not advance, so the 0.5 s wait
            // counts for nothing.
            Time.timeScale = 0;
            Engine.Wait(0.5f);
            Time.timeScale = 1;
            // 0.28 s is short of 0.3; 0.04 s more makes 0.32, past 0.3, so the event fires once
            // and stops.
            Engine.Wait(0.28f);
            Assert.True(ran == 0 && e.IsPlay);
            Engine.Wait(0.04f);
            Assert.True(ran == 1 && !e.IsPlay);
            var sm = Scenes(("LobbyScene", typeof(DpScene_Lobby)), ("GameScene", typeof(GameScene)));
            ((DpScene_Lobby)sm.FindScene("LobbyScene")).Window_Lobby = new GameObject("W");
            // Clips for the three sounds are registered under Sounds/.
            Array.ForEach(new[] { "ButtonClick", "LobbyBGM", "MainGameBGM" }, k => Build.Clip("Sounds/" + k));
            sm.ChangeScene("LobbyScene").Wait();
            JSoundManager.Instance.PlayEffectSync("ButtonClick");
            var sources = JSoundManager.Instance.GetComponents<AudioSource>();
            Engine.Wait(2);
            // The effect plays on the first source as a one-shot and the BGM loops on the second;
            // switching to GameScene replaces the BGM on that same source.
            Assert.Equal("shot ButtonClick", sources[0].ToString());
            Assert.Equal("LobbyBGM looping", sources[1].ToString());
            sm.ChangeScene<GameScene>().Wait();
            Assert.Equal("MainGameBGM looping", sources[1].ToString());
        }
    }
}
