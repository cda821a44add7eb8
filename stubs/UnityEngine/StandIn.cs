// Stand-in hooks (not Unity API): what the start uses to play the engine's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class StandIn
    {
        /// <summary>SceneManager.LoadScene(name) runs the builder.</summary>
        public static void RegisterScene(string name, Action build) => Runtime.scenes[name] = build;

        /// <summary>Resources.Load(path[, type]) finds the asset; a nameless asset takes the path's last part.</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            if (string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
            Runtime.assets[path] = asset;
        }

        /// <summary>Objects made inside are assets: no lifecycle calls, not found by Find*.</summary>
        public static GameObject MakePrefab(Func<GameObject> build)
        {
            Runtime.makingPrefab++;
            try { return build(); }
            finally { Runtime.makingPrefab--; }
        }

        /// <summary>Runs one frame of 1/60 s game time: Start, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame() => Runtime.Frame();

        public static bool HasQuit => Runtime.hasQuit;

        /// <summary>Drops every object (no callbacks), scenes, assets, input, time; PlayerPrefs re-read on next use.</summary>
        public static void Reset() => Runtime.Reset();

        /// <summary>Live scene and kept roots, kept first, in creation order.</summary>
        public static List<GameObject> RootObjects() => Runtime.RootObjects();

        /// <summary>"warning: msg" / "error: msg" logged since the last call.</summary>
        public static List<string> TakeLog()
        {
            var l = Runtime.log;
            Runtime.log = new List<string>();
            return l;
        }

        /// <summary>Clip names AudioSource.Play started since the last call.</summary>
        public static List<string> TakeSounds()
        {
            var l = Runtime.sounds;
            Runtime.sounds = new List<string>();
            return l;
        }

        /// <summary>GetKeyDown is true during the next Frame() only.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// <summary>Input.GetAxis("Mouse ScrollWheel") during the next frame.</summary>
        public static void SetScroll(float delta) => Input.Scroll(delta);
    }
}
