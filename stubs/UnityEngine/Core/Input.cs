// Stand-in for the Unity engine (UnityEngine): input as set by the host; "down" and "up" flags last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input is whatever the host last set through the setters below, and EndFrame clears the
    /// one-frame down and up flags. An axis or button name that was never set reads 0 or false
    /// here, whereas Unity throws for an axis or button not defined in its input settings. PressKey
    /// marks a key down without holding it, so GetKey is true for that one frame only.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetKey(KeyCode key) => keys.Contains(key) || keysDown.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        // Host setters.
        public static void SetAxis(string name, float v) => axes[name] = v;

        public static void SetButton(string name, bool held)
        {
            if (held)
            {
                buttons.Add(name);
            }
            else
            {
                buttons.Remove(name);
            }
        }

        public static void PressKey(KeyCode k) => keysDown.Add(k);

        // A key held down (down for its first frame) until released.
        public static void HoldKey(KeyCode k, bool held)
        {
            if (held && keys.Add(k))
            {
                keysDown.Add(k);
            }
            else if (!held)
            {
                keys.Remove(k);
            }
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (mouse[button] != held)
            {
                mouse[button] = held;
                (held ? mouseDown : mouseUp)[button] = true;
            }
        }

        // Clears the one-frame flags (Engine.Frame calls it last).
        public static void EndFrame()
        {
            keysDown.Clear();
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = mouseUp[i] = false;
            }
        }
    }
}
