/*
 * Talks to the game server through HTTP form posts and keeps the session state that the rest of
 * the game reads from static fields. Each request runs as a coroutine on the singleton instance. A
 * failed game-server post is retried through a chain of fresh coroutines, up to 60 more times,
 * before the error callback fires. A successful userInfo login fills userNo and uuid, starts a
 * once-a-minute game/over post, and arms the shutdown-window check in Update. Replies are parsed
 * with SimpleJSON and handled by their code field, and popups are shown through PopupManager.
 */
using DG.Tweening;
using Zensator.DinoPhysics;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;
using UnityEngine.Android;

/// <summary>
/// 네트워크 매니저
/// </summary>
/// <doc required="BaseController" depend-on="PopupManager" />
public class NetworkManager : SingletonDonDestoryMono<NetworkManager>
{
    #region 게임 변수들
    public static string userNo;
    public const int gameId = 15;
    public static int grade, stageNum, level;
    /// <summary>
    /// Both shutdown times are today's date joined to the clock times sent at login. They keep
    /// their default values until a login reply carries both a start and an end time.
    /// </summary>
    public static DateTime shutDownStartDateTime; //셧다운 시작 시간
    public static DateTime shutDownEndDateTime; //셧다운 종료 시간
    #endregion

    // 서버 주소
    private static readonly string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://game-server.example";
    private static readonly AcceptAllCertificates certificates = new AcceptAllCertificates();

    //게임 서버 주소
    private static string gameUrl = serverUrl + "/api/";

    //임시 게임 서버 주소
    private static string tempGameUrl = "http://203.0.113.10:8051/api/";

    
    /// <summary>
    /// Set by the login replies and sent with the userInfo and game/over posts.
    /// </summary>
    public static string uuid = "";

    public static bool isLogin = false;
    public static bool isLoginning = false;
    public static bool isGuestLogin = false;

    public static string getUUid()
    {
        return "";
    }

    /// <summary>
    /// 서버 주소 반환
    /// </summary>
    /// <returns></returns>
    public static string GetServerURL()
    {
        return serverUrl;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        if (isLogin)
        {
            // A start later than the end means the window wraps past midnight, so the game stops
            // when the current time is after the start or before the end. For example, start 22:00
            // and end 06:00 trigger at 23:00 and at 05:00, but not at 12:00.
            if (shutDownStartDateTime > shutDownEndDateTime)
            {
                if (shutDownStartDateTime <= DateTime.Now || shutDownEndDateTime >= DateTime.Now)
                {
                    // This runs every frame while inside the window. PopupOpen returns early while
                    // its box is already shown, so the popup is not rebuilt each frame.
                    PopupManager.Instance.PopupOpen(false, "종료시간이 되어 게임이 종료됩니다.", () =>
                    {
                        Application.Quit();
                    });
                }
            }
            else
            {
                // For a same-day window, both ends count as inside it.
                if (shutDownStartDateTime <= DateTime.Now && shutDownEndDateTime >= DateTime.Now)
                {
                    PopupManager.Instance.PopupOpen(false, "종료시간이 되어 게임이 종료됩니다.", () =>
                    {
                        Application.Quit();
                    });
                }
            }
        }
    }

    /// <summary>
    /// 게임 서버와 연결
    /// </summary>
    /// <param name="path"></param>
    /// <param name="data"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public static IEnumerator GameConnect(string path, WWWForm data, Action<string> action, Action<string> errorAction = null)
    {
        // A null form is replaced by an empty one, and the retry chain reuses this same form
        // object.
        if (data == null) data = new WWWForm();

        using (UnityWebRequest req = UnityWebRequest.Post(gameUrl + path, data))
        {
            yield return req.SendWebRequest();

            if (req.result.Equals(UnityWebRequest.Result.ConnectionError) || req.result.Equals(UnityWebRequest.Result.DataProcessingError) || req.result.Equals(UnityWebRequest.Result.ProtocolError))
            {
                // Only the first attempt runs inside the caller's coroutine. Retries are started
                // separately on the singleton, so a caller yielding on this coroutine resumes
                // after the first attempt, even when the reply later arrives through a retry.
                StartGameConnect(path, data, action, errorAction, 1, gameUrl);
            }
            else
            {
                action(req.downloadHandler.text);
            }
        }
    }

    static void StartGameConnect(string path, WWWForm data, Action<string> action, Action<string> errorAction, int errorCount, string url) 
    {
        Instance.StartCoroutine(GameConnect(path, data, action, errorAction, errorCount, url));        
    }

    /// <summary>
    /// Retry step: each failure raises errorCount and at once starts another post to the same url,
    /// with no wait in between. Counting from 1, the chain stops when the count passes 60, which is
    /// after 60 retries, or 61 posts including the first.
    /// </summary>
    static IEnumerator GameConnect(string path, WWWForm data, Action<string> action, Action<string> errorAction, int errorCount, string url)
    {

        using (UnityWebRequest req = UnityWebRequest.Post(url + path, data))
        {
            yield return req.SendWebRequest();

            if (req.result.Equals(UnityWebRequest.Result.ConnectionError) || req.result.Equals(UnityWebRequest.Result.DataProcessingError) || req.result.Equals(UnityWebRequest.Result.ProtocolError))
            {                
                errorCount++;

                if (errorCount > 60)
                {
                    if (errorAction != null)
                    {
                        // On giving up, the error callback gets the status field parsed from the
                        // last response body. Without an error callback, the request ends with no
                        // notice to the caller.
                        JSONNode root = JSONNode.Parse(req.downloadHandler.text);

                        errorAction(root["status"]);
                    }
                    yield break;
                }

                StartGameConnect(path, data, action, errorAction, errorCount, url);                
            }
            else
            {
                action(req.downloadHandler.text);
            }
        }
    }

    public static IEnumerator TempGameConnect(string path, WWWForm data, Action<string> action, Action<string> errorAction = null)
    {
        if (data == null) data = new WWWForm();

        using (UnityWebRequest req = UnityWebRequest.Post(tempGameUrl + path, data))
        {
            yield return req.SendWebRequest();

            if (req.result.Equals(UnityWebRequest.Result.ConnectionError) || req.result.Equals(UnityWebRequest.Result.DataProcessingError) || req.result.Equals(UnityWebRequest.Result.ProtocolError))
            {
                // Retries keep the temporary base address instead of switching to gameUrl.
                StartGameConnect(path, data, action, errorAction, 1, tempGameUrl);
            }
            else
            {
                action(req.downloadHandler.text);
            }
        }
    }

    /// <summary>
    /// Unlike the other posts, this makes a single attempt and hands the request itself to the
    /// callback. The using block disposes the request once the callback returns, so the callback
    /// must read the result before returning. On failure, errorAction gets the request's error
    /// text.
    /// </summary>
    public static IEnumerator DownLoadConnect(string path, WWWForm data, Action<UnityWebRequest> action, Action<string> errorAction = null)
    {
        using (UnityWebRequest req = UnityWebRequest.Post(gameUrl + path, data))
        {
            yield return req.SendWebRequest();

            if (req.result.Equals(UnityWebRequest.Result.ConnectionError) || req.result.Equals(UnityWebRequest.Result.DataProcessingError) || req.result.Equals(UnityWebRequest.Result.ProtocolError))
            {
                if (errorAction != null)
                {
                    errorAction(req.error);
                }
            }
            else
            {
                action(req);
            }
        }
    }

    public static void StageClear(int grade, int stage, int level)
    {
        // The local coroutine captures the arguments, and the reply is only logged. The static
        // grade, stageNum and level fields are not changed, because the parameters of the same
        // names shadow them.
        Instance.StartCoroutine(StageClearCo());

        IEnumerator StageClearCo()
        {
            WWWForm data = new WWWForm();
            data.AddField("userNo", userNo);
            data.AddField("gameNo", gameId);
            data.AddField("grade", grade);
            data.AddField("stageNum", stage);
            data.AddField("level", level);

            yield return Instance.StartCoroutine(NetworkManager.GameConnect("game/prog/save", data, (string data) =>
            {
                try
                {
                    JSONNode root = JSONNode.Parse(data);

                    Debug.Log(root);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }));
        }
    }

    public static void AndroidLogin(bool isGuest)
    {
        // isLoginning blocks a second attempt while one is in flight. It is set inside the
        // coroutine and cleared by the reply callback or, once every retry has failed, by the
        // error callback.
        if (!isLoginning)
            Instance.StartCoroutine(AndroidLoginStart());

        IEnumerator AndroidLoginStart()
        {
            isLoginning = true;

            // The panel supplies the typed credentials and receives the outcome. Guests send fixed
            // credentials instead.
            LogInPanel logInPanel = FindObjectOfType<LogInPanel>();

            WWWForm data = new WWWForm();
            data.AddField("gameNo", gameId);
            data.AddField("loginId", isGuest ? "guestuser" : logInPanel.idInput.text);
            data.AddField("loginPw", isGuest ? "GUEST_PASSWORD_PLACEHOLDER" : logInPanel.passwordInput.text);

            yield return Instance.StartCoroutine(GameConnect("game/login", data, (string data) =>
            {
                // Whatever the answer, this attempt is over; the panel takes the next one.
                isLoginning = false;
                try
                {
                    JSONNode root = JSONNode.Parse(data);
                    int code = root["code"];
                    // Code 1 stores the returned uuid and hides the panel, and -1 shows the
                    // server's error on the panel. Code -2 shows a popup whose confirm quits the
                    // app, and any other code does nothing.
                    switch (code)
                    {
                        case 1:                            
                            uuid = root["data"]["uuid"];

                            logInPanel.gameObject.SetActive(false);                            

                            break;
                        case -1:                            
                            string error = root["error"];                            
                            logInPanel.ErrorPopup(error);                            
                            isLoginning = false;

                            break;
                        case -2:
                            PopupManager.Instance.PopupOpen(false, root["error"], () =>
                            {
                                Application.Quit();
                            });
                            break;
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }, (string error) => isLoginning = false));

        }
    }

    public static void Login()
    {
        Instance.StartCoroutine(IntroUserLogin());
    }

    /// <summary>
    /// Identifies the player by uuid alone. The uuid comes from an earlier AndroidLogin reply or
    /// from getUUid.
    /// </summary>
    static IEnumerator IntroUserLogin()
    {
        string path = "";
        if(uuid == "")
        uuid = getUUid();

        WWWForm data = new WWWForm();
        data.AddField("gameNo", gameId);
        data.AddField("uuid", uuid);

        path = "game/userInfo";
        yield return Instance.StartCoroutine(GameConnect(path, data, (string data) =>
        {
            try
            {
                JSONNode root = JSONNode.Parse(data);

                int code = root["code"];
                switch (code)
                {
                    case 1:
                        // A successful reply marks the session live, which turns on the shutdown
                        // check in Update, and LogTime starts the periodic report.
                        isLogin = true;
                        userNo = root["data"]["userNo"];
                        uuid = root["data"]["uuid"];
                        LogTime();

                        if (root["data"]["isGuest"].AsBool)
                        {
                            isGuestLogin = true;
                        }
                        else
                        {
                            isGuestLogin = false;
                        }

                        string endTime = root["endTime"];
                        string startTime = root["startTime"];
                        // The times are parsed as HH:mm and joined to today's date, so an endTime
                        // of 21:30 becomes today at 21:30. The window is set only when both fields
                        // are present.
                        if(endTime != null && startTime != null)
                        {
                            shutDownEndDateTime = DateTime.ParseExact(string.Format("{0:yyyy-MM-dd} {1}", DateTime.Now, endTime), "yyyy-MM-dd HH:mm", null);
                            shutDownStartDateTime = DateTime.ParseExact(string.Format("{0:yyyy-MM-dd} {1}", DateTime.Now, startTime), "yyyy-MM-dd HH:mm", null);
                        }

                        // All three last values at zero means no saved progress, so the lobby runs
                        // the tutorial. Otherwise lastStage, which counts from 1, picks entry
                        // lastStage - 1 of the stage table; for example, lastStage 3 opens the
                        // level window for index 2.
                        if (root["lastGrade"].AsInt == 0 && root["lastStage"].AsInt == 0 && root["lastLevel"].AsInt == 0)
                            DpWindow_Lobby.Instance.BaseSetting.isTutorial = true;
                        else
                        {
                            DpWindow_Lobby.Instance.BaseSetting.isTutorial = false;

                            DpNetDataCenter.Stage = root["lastStage"].AsInt;
                            Zensator.JSoundManager.Instance.PlayEffectSync("ButtonClick", 1f, 0);
                            DpWindow_Lobby.Instance.OpenLevelWindow(DpRoot.Instance.DataInfo_Stages[DpNetDataCenter.Stage - 1].Stage, DpRoot.Instance.DataInfo_Stages[DpNetDataCenter.Stage - 1].LevelCount);
                        }

                        DpWindow_Lobby.Instance.OnClickMain_GameStart();
                        break;
                    // A -1 reply ends the app through a popup. Any other code leaves the session
                    // logged out.
                    case -1:
                        PopupManager.Instance.PopupOpen(false, root["error"], () =>
                        {
                            Application.Quit();
                        });
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }));
    }

    public static void LogTime()
   {
       Instance.StartCoroutine(LogTimeCo());
   }

    /// <summary>
    /// Loops for the life of the singleton, calling QuitGame at once and then every 60 seconds, so
    /// the server receives a game/over post once a minute while userNo is set. Calling LogTime
    /// again starts a second loop alongside the first.
    /// </summary>
    public static IEnumerator LogTimeCo()
    {
        while(true)
        {
            QuitGame();
            yield return new WaitForSeconds(60);
        }
    }

    /// <summary>
    /// Does nothing until a login reply has set userNo. The form is built when the coroutine runs,
    /// so it carries the userNo and uuid current at that moment. The reply is parsed but not
    /// otherwise used.
    /// </summary>
    public static void QuitGame(bool isQuit = false)
    {
        if (!string.IsNullOrEmpty(userNo))
            Instance.StartCoroutine(LogoutCo());

        IEnumerator LogoutCo()
        {
            WWWForm data = new WWWForm();
            data.AddField("userNo", userNo);
            data.AddField("gameNo", gameId);
            data.AddField("uuid", uuid);
            yield return Instance.StartCoroutine(GameConnect("game/over", data, (string data) =>
            {
                try
                {
                    JSONNode root = JSONNode.Parse(data);
                    int code = root["code"];
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }));
        }
    }

    private void OnApplicationQuit()
    {
        // Sends one last game/over post as the app closes.
        QuitGame();
    }
}
