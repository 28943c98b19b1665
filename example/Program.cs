// The host's part: builds the scene named on the command line, runs its frames and takes the player's
// input as typed commands (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Main starts the scene and feeds each input line to Run. Run turns one command into pointer,
    /// key, axis or physics actions and advances the engine frame by frame.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // "--url ADDRESS" may appear anywhere in the arguments. It is ignored when "--url" is
            // the last argument.
            int url = Array.IndexOf(args, "--url");
            if (url >= 0 && url + 1 < args.Length)
            {
                Engine.AbsoluteURL = args[url + 1];
            }
            // The scene name must be the first argument. An unknown name prints the usage and
            // exits with 2.
            if (args.Length == 0 || !Scenes.Start(args[0]))
            {
                Console.Error.WriteLine("usage: example SCENE [--url ADDRESS]; SCENE one of " + string.Join(", ", Scenes.All.Keys));
                return 2;
            }
            string line;
            // The loop ends on end of input, on Engine.Quit or when Run returns false.
            while (!Engine.Quit && (line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Run(line.Trim()))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    // A failing command, such as a path naming no object, prints "! message" and
                    // the session goes on. That command's closing frame is skipped.
                    Console.WriteLine("! " + e.Message);
                }
            }
            return 0;
        }

        // Runs one command and at least one frame; false on quit.
        public static bool Run(string line)
        {
            // Splits the line into at most two parts, the command word and the rest. An empty line
            // only runs a frame.
            string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                Engine.Frame();
                return true;
            }
            // Names may hold spaces ("card 17"), so a path is the longest start of the rest that names an object.
            string rest = w.Length > 1 ? w[1] : "";
            string path = rest, tail = "";
            for (int i = rest.Length; i > 0; i--)
            {
                if ((i == rest.Length || rest[i] == ' ') && TryFind(rest.Substring(0, i)) != null)
                {
                    path = rest.Substring(0, i);
                    tail = rest.Substring(i).Trim();
                    break;
                }
            }
            // Used by key, axis and button, which split on single spaces and ignore path.
            string[] args = rest.Split(' ');
            switch (w[0])
            {
                case "quit":
                    return false;
                case "click":
                    // The press and the release fall in separate frames, and one more frame runs
                    // after the release.
                    Point(Find(path));
                    Pointer.Press();
                    Engine.Frame();
                    Pointer.Release();
                    break;
                case "drag":
                    // The press, the move to tail and the release each fall in their own frame, so
                    // a drag spans three frames.
                    Point(Find(path));
                    Pointer.Press();
                    Engine.Frame();
                    MoveTo(tail);
                    Engine.Frame();
                    Pointer.Release();
                    break;
                case "mouse":
                    MoveTo(rest);
                    break;
                case "press":
                    Pointer.Press();
                    break;
                case "release":
                    Pointer.Release();
                    break;
                case "key":
                    // Key names are matched ignoring case. "key Space on" holds the key, any other
                    // second word releases it, and no second word gives a single press.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), args[0], true);
                    if (args.Length > 1)
                    {
                        Input.HoldKey(key, args[1] == "on");
                    }
                    else
                    {
                        Input.PressKey(key);
                    }
                    break;
                case "axis":
                    // Parsed with the invariant culture, so "0.5" is read the same in any locale.
                    Input.SetAxis(args[0], float.Parse(args[1], CultureInfo.InvariantCulture));
                    break;
                case "button":
                    Input.SetButton(args[0], args[1] == "on");
                    break;
                case "type":
                    Find(path).GetComponent<InputField>().text = tail;
                    break;
                case "touch":
                    Physics2D.Touch(Find(path), Find(tail));
                    break;
                case "leave":
                    Physics2D.Leave(Find(path), Find(tail));
                    break;
                case "wait":
                    // Returns at once, so no extra frame runs after the wait.
                    Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    return true;
                case "show":
                    // "show" without a path passes null to Show.Tree.
                    Console.Write(Show.Tree(rest.Length > 0 ? Find(path) : null));
                    break;
                default:
                    // An unknown command runs no frame.
                    Console.WriteLine("! unknown command: " + w[0]);
                    return true;
            }
            Engine.Frame();
            return true;
        }

        // "PATH" over a UI object, "X Y" at a world point, "-" over empty space.
        static void MoveTo(string target)
        {
            // "-" is checked first. "3 2" becomes a world point. "card 17" splits into two words,
            // but "card" is not a number, so it is treated as a path.
            string[] xy = target.Split(' ');
            if (target == "-")
            {
                Pointer.Over(null);
            }
            else if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            {
                Pointer.At(new Vector3(x, float.Parse(xy[1], CultureInfo.InvariantCulture), 0));
            }
            else
            {
                Point(Find(target));
            }
        }

        // Over a UI object, or at a world object's place.
        static void Point(GameObject go)
        {
            // UI objects are pointed at as objects. Other objects are pointed at by their world
            // position.
            if (go.transform is RectTransform)
            {
                Pointer.Over(go);
            }
            else
            {
                Pointer.At(go.transform.position);
            }
        }

        // A path from a root, inactive objects included.
        public static GameObject Find(string path)
        {
            return TryFind(path) ?? throw new ArgumentException("no object at " + path);
        }

        // A part "#N" takes child N, for clones that share a name.
        static GameObject TryFind(string path)
        {
            string[] parts = path.Split('/');
            // The first part names a root. When roots share a name, the last one in Engine.Roots
            // is used.
            Transform found = Engine.Roots.LastOrDefault(r => r.name == parts[0])?.transform;
            for (int i = 1; i < parts.Length && found != null; i++)
            {
                // "#2" takes child index 2, or null when there are fewer children. A "#" part that
                // is not a number is looked up by name.
                found = parts[i].StartsWith("#") && int.TryParse(parts[i].Substring(1), out int n)
                    ? (n < found.childCount ? found.GetChild(n) : null)
                    : found.Find(parts[i]);
            }
            return found == null ? null : found.gameObject;
        }
    }
}
