// Stand-in for UnityEngine.Input: keys, mouse and axes set by the start through StandIn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static float pendingScroll, scroll;

        internal static void Reset()
        {
            pending.Clear(); down.Clear(); axes.Clear();
            pendingScroll = scroll = 0;
            mousePosition = Vector3.zero;
        }

        internal static void Press(KeyCode key) => pending.Add(key);
        internal static void Scroll(float delta) => pendingScroll += delta;
        internal static void SetAxis(string name, float value) => axes[name] = value;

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

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta => new Vector2(0, scroll);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => false;

        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse ScrollWheel") return scroll;
            return axes.TryGetValue(axisName, out var v) ? v : 0f;
        }
    }
}
