// Stand-in for the game server: answers NetworkManager's form posts under /api/ with JSON; state in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Server
    {
        public const string GuestId = "guestuser";

        class User
        {
            public int UserNo;
            public string Uuid;
            public bool IsGuest;
            public int Grade, Stage, Level;
        }

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
        readonly Dictionary<string, User> byLogin = new Dictionary<string, User>();
        readonly Dictionary<string, User> byUuid = new Dictionary<string, User>();
        readonly Dictionary<string, User> byUserNo = new Dictionary<string, User>();
        readonly string startTime, endTime;
        int nextUserNo = 1001;

        public int Port { get; }

        // accounts: login id -> password; shutdown: "HH:mm-HH:mm" or null.
        public Server(int port, IDictionary<string, string> accounts, string shutdown = null)
        {
            Port = port;
            foreach (KeyValuePair<string, string> a in accounts)
            {
                passwords[a.Key] = a.Value;
                byLogin[a.Key] = NewUser(false);
            }
            if (shutdown != null)
            {
                string[] parts = shutdown.Split('-');
                if (parts.Length != 2)
                    throw new ArgumentException("shutdown must be HH:mm-HH:mm");
                startTime = Check(parts[0]);
                endTime = Check(parts[1]);
            }
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        static string Check(string time)
        {
            DateTime.ParseExact(time, "HH:mm", null);
            return time;
        }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Serve(ctx);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            NameValueCollection form = HttpUtility.ParseQueryString(body);
            string path = ctx.Request.Url.AbsolutePath;
            int status = 200;
            JsonObject answer = Answer(path, form, ref status);
            string json = answer.ToJsonString();
            Console.WriteLine(ctx.Request.HttpMethod + " " + path + " " + Fields(form) + " -> " + status + " " + json);
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static string Fields(NameValueCollection form)
        {
            List<string> list = new List<string>();
            foreach (string key in form.AllKeys)
                list.Add(key + "=" + (key == "loginPw" ? "***" : form[key]));
            return string.Join("&", list);
        }

        JsonObject Answer(string path, NameValueCollection form, ref int status)
        {
            switch (path)
            {
                case "/api/game/login":
                    return Login(form["loginId"] ?? "", form["loginPw"] ?? "");
                case "/api/game/userInfo":
                    return UserInfo(form["uuid"] ?? "");
                case "/api/game/prog/save":
                    return Save(form);
                case "/api/game/over":
                    return new JsonObject { ["code"] = 1 };
                default:
                    status = 404;
                    return new JsonObject { ["code"] = -1, ["status"] = "Not found: " + path };
            }
        }

        // The guest account takes any password and makes a new guest each time.
        JsonObject Login(string id, string password)
        {
            User user;
            if (id == GuestId)
                user = NewUser(true);
            else if (!passwords.TryGetValue(id, out string pw) || pw != password)
                return Error("Wrong id or password.");
            else
                user = byLogin[id];
            return new JsonObject { ["code"] = 1, ["data"] = Data(user) };
        }

        // An empty uuid makes a new guest.
        JsonObject UserInfo(string uuid)
        {
            User user;
            if (uuid == "")
                user = NewUser(true);
            else if (!byUuid.TryGetValue(uuid, out user))
                return Error("Unknown user.");
            JsonObject answer = new JsonObject
            {
                ["code"] = 1,
                ["data"] = Data(user),
                ["lastGrade"] = user.Grade,
                ["lastStage"] = user.Stage,
                ["lastLevel"] = user.Level
            };
            if (startTime != null)
            {
                answer["startTime"] = startTime;
                answer["endTime"] = endTime;
            }
            return answer;
        }

        JsonObject Save(NameValueCollection form)
        {
            if (!byUserNo.TryGetValue(form["userNo"] ?? "", out User user))
                return Error("Unknown user.");
            int.TryParse(form["grade"], out user.Grade);
            int.TryParse(form["stageNum"], out user.Stage);
            int.TryParse(form["level"], out user.Level);
            return new JsonObject { ["code"] = 1 };
        }

        static JsonObject Data(User user)
        {
            return new JsonObject { ["userNo"] = user.UserNo, ["uuid"] = user.Uuid, ["isGuest"] = user.IsGuest };
        }

        static JsonObject Error(string message)
        {
            return new JsonObject { ["code"] = -1, ["error"] = message };
        }

        User NewUser(bool guest)
        {
            User user = new User { UserNo = nextUserNo++, Uuid = Guid.NewGuid().ToString("N"), IsGuest = guest };
            byUuid[user.Uuid] = user;
            byUserNo[user.UserNo.ToString()] = user;
            return user;
        }
    }
}
