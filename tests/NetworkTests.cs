/*
 * Drives the networked dino game's login, progress saving, session reports, shutdown window and
 * popup through Program.Run commands, then checks the static NetworkManager fields, which scene
 * objects are active and the request lines captured from the console. Each test's constructor
 * touches the shared fixture server, sends Console output into a synchronized StringWriter and
 * clears the login statics; Dispose puts the console back and calls GameServerFixture.Use(null).
 * Posts counts matching request lines in that captured text, so it sees only what was written
 * after the constructor ran. Each test calls Start before it drives the scene, and calls it again
 * to begin a further session within the same test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Example;
using Program = Example.Program;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using Zensator.DinoPhysics;

namespace Game.Tests
{
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the lobby window; tests append a child such as "Button_GameStart" or
        /// "TutorialPopup".
        /// </summary>
        const string W = "JSceneManager/LobbyScene/Window_Lobby/";
        const string Box = "PopupManager/PopupBox";
        /// <summary>
        /// The console writer in place when the test was built, kept so Dispose can restore it
        /// after the redirect.
        /// </summary>
        readonly TextWriter console = Console.Out;
        /// <summary>
        /// Everything written to Console during one test lands here; Posts and the save-body regex
        /// read its text.
        /// </summary>
        readonly StringWriter log = new StringWriter();

        public NetworkTests()
        {
            // The discard reads GameServerFixture.Server only for the access itself, so the
            // fixture is touched before the test changes any state.
            _ = GameServerFixture.Server;
            // StringWriter has no locking of its own; the synchronized wrapper serializes writes
            // that may come from more than one thread.
            Console.SetOut(TextWriter.Synchronized(log));
            // These statics outlive a test, so they are cleared here; with uuid empty, the first
            // GameStart of a test yields a new 32-character uuid, as the first test checks.
            NetworkManager.uuid = "";
            NetworkManager.userNo = null;
            NetworkManager.isLogin = NetworkManager.isLoginning = NetworkManager.isGuestLogin = false;
            NetworkManager.shutDownStartDateTime = NetworkManager.shutDownEndDateTime = default;
        }

        public void Dispose()
        {
            Console.SetOut(console);
            // Use(null) is the call the retry test makes to get the server answering again after
            // Stop, so the next test finds it in that state.
            GameServerFixture.Use(null);
        }

        // A new session of the game (statics such as uuid stay, as on the same device).
        static void Start()
        {
            NetworkManager.isLogin = NetworkManager.isLoginning = false;
            Scenes.Start("dino");
        }

        static void Run(params string[] commands) => Array.ForEach(commands, c => Program.Run(c));

        /// <summary>
        /// Uses activeInHierarchy, so an object whose own flag is on but whose parent is hidden
        /// counts as not shown.
        /// </summary>
        static bool Active(string path) => Program.Find(path).activeInHierarchy;

        static PopupManager Popup => PopupManager.Instance;

        static string Message => Program.Find(Box + "/Message").GetComponent<UnityEngine.UI.Text>().text;

        /// <summary>
        /// The trailing space keeps "game/over" from also counting a longer path that starts the
        /// same way; a log holding "POST /api/game/over " twice gives 2.
        /// </summary>
        int Posts(string path) => Regex.Matches(log.ToString(), "POST /api/" + path + " ").Count;

        static void Login(string id, string password)
        {
            Run("type LogInPanel/IdInput " + id, "type LogInPanel/PasswordInput " + password, "click LogInPanel/Button_Login", "");
        }

        [Fact]
        public void GameStartLoggedOutLogsInAndAsksANewPlayerAboutTheTutorial()
        {
            Start();
            // A click on GameStart with nobody logged in makes a guest login on its own:
            // isGuestLogin is set, a userNo and a 32-character uuid follow, and the new player is
            // offered the tutorial.
            Run("click " + W + "Button_GameStart", "");
            Assert.True(NetworkManager.isLogin);
            Assert.True(NetworkManager.isGuestLogin);
            Assert.False(string.IsNullOrEmpty(NetworkManager.userNo));
            Assert.Equal(32, NetworkManager.uuid.Length);
            Assert.True(Active(W + "TutorialPopup"));
        }

        [Fact]
        public void LoginShowsTheServersErrorLetsThePlayerRetryAndTheGuestNeedsNoTyping()
        {
            Start();
            // The server's error text appears in the popup as sent, and Confirm hides the popup so
            // the same panel can be used again with the right password.
            Login("alice", "wrong");
            Assert.True(Active(Box));
            Assert.Equal("Wrong id or password.", Message);
            Run("click " + Box + "/Button_Confirm");
            Assert.False(Active(Box));
            Login("alice", "secret");
            Assert.False(Active("LogInPanel"));
            string alice = NetworkManager.uuid;
            Assert.Equal(32, alice.Length);

            // The guest button needs no typing and gives a uuid different from the one the named
            // login left behind.
            Start();
            Run("click LogInPanel/Button_Guest", "");
            Assert.False(Active("LogInPanel"));
            Assert.NotEqual(alice, NetworkManager.uuid);

            // A login the server never answers ends after its retries, and the next one is sent.
            Start();
            // Seventy frames give the unanswered request time to give up; Use(null) then brings
            // the server back, and only the second click closes the panel.
            GameServerFixture.Server.Stop();
            Run("click LogInPanel/Button_Guest");
            Engine.Frames(70);
            GameServerFixture.Use(null);
            Run("click LogInPanel/Button_Guest", "");
            Assert.False(Active("LogInPanel"));
        }

        // Plays level 1-1 to its nest; the result popup reports the clear.
        static void ClearFirstLevel()
        {
            const string L = "JSceneManager/GameScene/Level_1(Clone)/";
            // Goes through the lobby as a returning player: declines the tutorial, presses
            // GameStart again, picks the first stage and Level_1 in Level5, waits for the level,
            // presses Play, then touches the egg to the nest's GameClear trigger.
            Run("click " + W + "Button_GameStart", "", "click " + W + "TutorialPopup/Button_No", "click " + W + "Button_GameStart",
                "click " + W + "MainPopup/Button_Stage", "click " + W + "StagePopup/List/#0", "click " + W + "LevelPopup/Level5/Level_1",
                "wait 0.5", "click JSceneManager/GameScene/Window_MainGame/Button_Play", "touch " + L + "Egg " + L + "Nest/GameClear", "wait 1");
            Assert.True(Active("JSceneManager/GameScene/Window_MainGame/Popup_Result/Title_Clear"));
        }

        [Fact]
        public void AStageClearIsSavedForAPlayerButNotForAGuest()
        {
            Start();
            ClearFirstLevel();
            Start();
            // A guest's clear leaves nothing behind: the next session shows the tutorial again,
            // and no prog/save request was sent.
            Run("click " + W + "Button_GameStart", "");
            Assert.True(Active(W + "TutorialPopup"));
            Assert.Equal(0, Posts("game/prog/save"));

            Start();
            Login("alice", "secret");
            ClearFirstLevel();
            Start();
            Run("click " + W + "Button_GameStart", "");
            // After a logged-in clear, the next session skips the tutorial and opens at stage 1
            // with the Level5 popup, and the log holds a save body with a numeric userNo, gameNo
            // 15, grade 0, stageNum 1 and level 1.
            Assert.False(DpWindow_Lobby.Instance.BaseSetting.isTutorial);
            Assert.Equal(1, DpNetDataCenter.Stage);
            Assert.True(Active(W + "LevelPopup/Level5"));
            Assert.Matches("prog/save userNo=\\d+&gameNo=15&grade=0&stageNum=1&level=1 ", log.ToString());
        }

        [Fact]
        public void TheGameTellsTheServerEveryMinuteAndOnQuit()
        {
            Start();
            Run("click " + W + "Button_GameStart", "");
            // One game/over request goes out when play starts, one more after a further 60.1
            // seconds of engine time, and a third on Quit, which also sets Engine.Quit.
            Assert.Equal(1, Posts("game/over"));
            Engine.Wait(60.1f);
            Assert.Equal(2, Posts("game/over"));
            Run("click " + W + "Button_Quit", "");
            Assert.Equal(3, Posts("game/over"));
            Assert.True(Engine.Quit);
        }

        [Fact]
        public void AShutdownWindowCoveringNowEndsTheGame()
        {
            // The window runs from one minute ago to two minutes ahead, written as "HH:mm-HH:mm",
            // so the current time falls inside it when the session starts.
            GameServerFixture.Use(DateTime.Now.AddMinutes(-1).ToString("HH:mm") + "-" + DateTime.Now.AddMinutes(2).ToString("HH:mm"));
            Start();
            Run("click " + W + "Button_GameStart", "", "");
            Assert.True(Active(Box));
            // The shutdown notice offers only Confirm, and confirming quits the game.
            Assert.False(Active(Box + "/Button_Cancel"));
            Assert.Equal("종료시간이 되어 게임이 종료됩니다.", Message);
            Run("click " + Box + "/Button_Confirm");
            Assert.True(Engine.Quit);
        }

        [Fact]
        public void ThePopupRunsItsActionsClosesClearedAndIgnoresASecondOpen()
        {
            Start();
            List<string> ran = new List<string>();
            // The second PopupOpen arrives while the first is showing and is ignored: the Cancel
            // button and the first message stay.
            Popup.PopupOpen(true, "Sure?", () => ran.Add("yes"), () => ran.Add("no"));
            Popup.PopupOpen(false, "Other", () => ran.Add("other"));
            Assert.True(Active(Box + "/Button_Cancel"));
            Assert.Equal("Sure?", Message);
            // Neither button closes the box, so one click on each records "yes" and then "no".
            Run("click " + Box + "/Button_Confirm", "click " + Box + "/Button_Cancel");
            Assert.Equal(new[] { "yes", "no" }, ran);
            Popup.ClosePopup();
            Assert.False(Active(Box));
            // After ClosePopup the old actions are gone: a plain popup has no Cancel, and pressing
            // either button from code adds nothing to ran.
            Popup.PopupOpen(false, "Plain");
            Assert.False(Active(Box + "/Button_Cancel"));
            Popup.ConfirmButton();
            Popup.CancelButton();
            Assert.Equal(2, ran.Count);
        }

        [Fact]
        public void AnUnknownUserIsToldAndAnErrorStatusIsAskedAgain()
        {
            Start();
            // The server does not know this uuid, so login fails, the server's text is shown, and
            // confirming it quits.
            NetworkManager.uuid = "nobody";
            Run("click " + W + "Button_GameStart", "");
            Assert.False(NetworkManager.isLogin);
            Assert.Equal("Unknown user.", Message);
            Run("click " + Box + "/Button_Confirm");
            Assert.True(Engine.Quit);

            Start();
            string answer = null, error = null;
            // GameConnect keeps asking while the server returns an error status: within 70 frames
            // it sent 61 requests, never called the answer callback, and passed the server's
            // message to the error callback.
            NetworkManager.Instance.StartCoroutine(NetworkManager.GameConnect("game/none", null, a => answer = a, e => error = e));
            Engine.Frames(70);
            Assert.Equal(61, Posts("game/none"));
            Assert.Null(answer);
            Assert.Equal("Not found: /api/game/none", error);
        }

        [Fact]
        public void DownLoadConnectHandsOverTheFinishedRequestAndTheUrlIsTheSettings()
        {
            Start();
            List<string> got = new List<string>();
            // DownLoadConnect hands the success callback the finished UnityWebRequest, which reads
            // the body itself; for a missing route the error callback gets the HTTP status line.
            // Three frames are enough for both.
            NetworkManager.Instance.StartCoroutine(NetworkManager.DownLoadConnect("game/over", new WWWForm(), r => got.Add(r.downloadHandler.text)));
            NetworkManager.Instance.StartCoroutine(NetworkManager.DownLoadConnect("game/none", new WWWForm(), r => got.Add("none"), e => got.Add(e)));
            Engine.Frames(3);
            Assert.Equal(new[] { "{\"code\":1}", "HTTP/1.1 404 Not Found" }, got);
            // GetServerURL returns the GAME_SERVER_URL environment variable.
            Assert.Equal(Environment.GetEnvironmentVariable("GAME_SERVER_URL"), NetworkManager.GetServerURL());
        }
    }
}
