// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, Mouse0, Mouse1
    }

    /// <summary>Keys, axes and fingers, fed by the host or a test through Engine.PressKeys, Engine.SetAxis and Engine.SetTouchCount.</summary>
    public static class Input
    {
        private static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The fingers on the screen, held until set again.</summary>
        public static int touchCount { get; internal set; }

        internal static void Press(KeyCode[] keys) { pending.UnionWith(keys); }

        internal static void SetAxis(string axis, float value) { axes[axis] = value; }

        internal static void BeginFrame()
        {
            previous = held;
            held = pending;
            pending = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            pending.Clear();
            held.Clear();
            previous.Clear();
            axes.Clear();
            touchCount = 0;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }

        /// <summary>
        /// Only these four names are mapped, to fixed keys; any other name gives false here, while
        /// Unity throws for a button that is not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            switch (buttonName)
            {
                case "Jump": return GetKeyDown(KeyCode.Space);
                case "Submit": return GetKeyDown(KeyCode.Return);
                case "Cancel": return GetKeyDown(KeyCode.Escape);
                case "Fire1": return GetKeyDown(KeyCode.LeftControl) || GetKeyDown(KeyCode.Mouse0);
                default: return false;
            }
        }

        /// <summary>A set axis holds its value; Horizontal and Vertical also follow the arrow and WASD keys.</summary>
        public static float GetAxisRaw(string axisName)
        {
            float value;
            if (axes.TryGetValue(axisName, out value) && value != 0f) return value;
            if (axisName == "Horizontal") return Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
            // An axis that was never set and is not Horizontal or Vertical gives 0 here, while
            // Unity throws for an axis that is not set up in its input settings.
            return 0f;
        }

        /// <summary>
        /// This returns the raw value with no smoothing, while Unity's GetAxis eases keyboard input
        /// toward its target over several frames.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        private static float Keys(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }
    }
}
