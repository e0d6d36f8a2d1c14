// Plain stand-in for the Unity engine (not rebuilt here): input as the host sets it each frame.
// Buttons and keys are held by name (the game's input names, or KeyCode names); axes are set by name,
// "Mouse X"/"Mouse Y" being the mouse's movement since the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static Vector3 hostMouse;
        internal static readonly HashSet<string> hostHeld = new HashSet<string>();
        internal static readonly Dictionary<string, float> hostAxes = new Dictionary<string, float>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> previous = new HashSet<string>();

        public static Vector3 mousePosition { get; private set; }

        internal static void NextFrame()
        {
            previous = held;
            held = new HashSet<string>(hostHeld);
            hostHeld.Clear();
            axes = new Dictionary<string, float>(hostAxes);
            hostAxes.Clear();
            axes["Mouse X"] = hostMouse.x - mousePosition.x;
            axes["Mouse Y"] = hostMouse.y - mousePosition.y;
            mousePosition = hostMouse;
        }

        internal static void Reset()
        {
            hostHeld.Clear();
            held.Clear();
            previous.Clear();
            hostAxes.Clear();
            axes.Clear();
            hostMouse = Vector3.zero;
            mousePosition = Vector3.zero;
        }

        public static bool GetButton(string buttonName)
        {
            // An unknown name just reads as not held here; Unity throws an ArgumentException for a
            // button not set up in its input settings.
            return held.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            // An unset axis reads 0 here, where Unity throws for an axis not set up; a set value
            // comes back exactly as given.
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return held.Contains(buttonName) && !previous.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return !held.Contains(buttonName) && previous.Contains(buttonName);
        }

        public static bool GetKey(KeyCode key)
        {
            return GetButton(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetButtonDown(key.ToString());
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return GetButtonUp(key.ToString());
        }
    }
}
