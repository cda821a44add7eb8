// Stand-in for UnityEngine.Resources (assets the start registered through StandIn.RegisterAsset)
// and the plain asset types: TextAsset, Sprite, Texture2D, Font, Material, AnimationClip.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> builtin = new Dictionary<string, Object>();

        public static Object Load(string path, Type systemTypeInstance) =>
            Runtime.assets.TryGetValue(path, out var a) && systemTypeInstance.IsInstanceOfType(a) ? a : null;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            if (!builtin.TryGetValue(path, out var a))
            {
                // Any path gives a new empty asset of T, named after the file and cached per path,
                // where Unity returns its real built-in resource.
                a = (Object)Activator.CreateInstance(typeof(T), true);
                a.name = Path.GetFileNameWithoutExtension(path);
                builtin[path] = a;
            }
            return a as T;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// Width and height are ignored, while a Unity Texture2D keeps them as its size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class Material : Object { }

    public class AnimationClip : Object
    {
        /// <summary>Seconds (settable here: the start makes its clips).</summary>
        public float length { get; set; }
    }
}
