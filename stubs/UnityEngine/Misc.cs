// Stand-in for the engine's plain components (Renderer, Collider2D, Camera, Animation) and the attributes the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        /// <summary>
        /// Starts false here, while a Unity Renderer starts enabled.
        /// </summary>
        public bool enabled { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
    }

    public class Collider2D : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
    }

    /// <summary>Plays a clip by name: isPlaying until that clip's length has passed.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip current;
        double startedAt;

        public bool isPlaying => current != null && Runtime.time - startedAt < current.length;

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;

        public bool Play(string animation)
        {
            if (!clips.TryGetValue(animation, out var clip))
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            current = clip;
            startedAt = Runtime.time;
            return true;
        }
    }

    // Attributes -------------------------------------------------------------------------------
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        /// <summary>
        /// Only the one-type constructor exists here, while Unity's RequireComponent also takes two
        /// or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
