// Stand-in for UnityEngine.Input: keys and the scroll wheel set by the start through StandIn; no mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static float pendingScroll, scroll;

        internal static void Reset()
        {
            pending.Clear(); down.Clear();
            pendingScroll = scroll = 0;
        }

        internal static void Press(KeyCode key) => pending.Add(key);
        internal static void Scroll(float delta) => pendingScroll += delta;

        internal static void BeginFrame()
        {
            down = pending;
            pending = new HashSet<KeyCode>();
            scroll = pendingScroll;
            pendingScroll = 0;
        }

        internal static void EndFrame()
        {
            down.Clear();
            scroll = 0;
        }

        /// <summary>The start moves no mouse.</summary>
        public static Vector3 mousePosition => Vector3.zero;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => false;

        /// <summary>"Mouse ScrollWheel" gives the scroll the start set; no other axis moves.</summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0f;
    }
}
