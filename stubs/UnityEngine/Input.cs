// A plain stand-in for Unity, not Unity: the input device, set by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
    }

    public static class Input
    {
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly HashSet<string> s_Held = new HashSet<string>();
        static readonly HashSet<string> s_OneFrame = new HashSet<string>();
        static readonly Dictionary<string, int> s_Down = new Dictionary<string, int>();
        static readonly Dictionary<string, int> s_Up = new Dictionary<string, int>();

        /// <summary>
        /// An axis or button name that was never set reads as 0 or false in this stub. Unity
        /// instead throws an ArgumentException for a name the input manager lacks.
        /// </summary>
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }
        /// <summary>
        /// Returns exactly what GetAxis does, whereas Unity's GetAxisRaw skips the smoothing that
        /// GetAxis applies.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return s_Held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return WentDown(buttonName); }
        public static bool GetKey(KeyCode key) { return s_Held.Contains(Key(key)); }
        public static bool GetKeyDown(KeyCode key) { return WentDown(Key(key)); }
        public static bool GetKeyUp(KeyCode key) { return WentUp(Key(key)); }
        public static bool GetMouseButton(int button) { return s_Held.Contains(Mouse(button)); }
        /// <summary>
        /// Names starting with "mouse" are skipped, so a mouse press alone never sets this, unlike
        /// Unity, which counts mouse buttons too.
        /// </summary>
        public static bool anyKeyDown { get { return s_Down.Any(d => d.Value == Time.frameCount && !d.Key.StartsWith("mouse")); } }

        static string Key(KeyCode key) { return "key " + key; }
        static string Mouse(int button) { return "mouse " + button; }
        static bool WentDown(string name) { return s_Down.TryGetValue(name, out int f) && f == Time.frameCount; }
        static bool WentUp(string name) { return s_Up.TryGetValue(name, out int f) && f == Time.frameCount; }

        // Host side: the device's state, as seen from the next frame on.
        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
        public static void Hold(string buttonName)
        {
            if (s_Held.Add(buttonName)) s_Down[buttonName] = Time.frameCount + 1;
        }
        public static void Release(string buttonName)
        {
            if (s_Held.Remove(buttonName)) s_Up[buttonName] = Time.frameCount + 1;
        }
        // Held for the next frame only, then released.
        public static void Press(string buttonName) { Hold(buttonName); s_OneFrame.Add(buttonName); }
        public static void HoldKey(KeyCode key) { Hold(Key(key)); }
        public static void ReleaseKey(KeyCode key) { Release(Key(key)); }
        public static void PressKeys(params KeyCode[] keys) { foreach (KeyCode k in keys) Press(Key(k)); }

        internal static void EndFrame()
        {
            foreach (string name in s_OneFrame.Where(n => s_Down.TryGetValue(n, out int f) && f <= Time.frameCount).ToList())
            {
                s_OneFrame.Remove(name);
                Release(name);
            }
        }

        internal static void Reset() { s_Axes.Clear(); s_Held.Clear(); s_OneFrame.Clear(); s_Down.Clear(); s_Up.Clear(); }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    // A plain stand-in for Unity's standard-assets cross-platform input: it reads the stand-in Input.
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return UnityEngine.Input.GetAxis(name); }
        public static bool GetButton(string name) { return UnityEngine.Input.GetButton(name); }
        public static bool GetButtonDown(string name) { return UnityEngine.Input.GetButtonDown(name); }
    }
}
