// Stand-in for the engine's plain components (Renderer, Collider2D, Camera, Animation) and the attributes the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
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

        public AnimationClip clip { get; set; }

        public bool isPlaying => current != null && Runtime.time - startedAt < current.length;

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;

        public bool Play() => Start(clip);

        public bool Play(string animation)
        {
            if (clips.TryGetValue(animation, out var c)) return Start(c);
            Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
            return false;
        }

        bool Start(AnimationClip c)
        {
            if (c == null) return false;
            current = c;
            startedAt = Runtime.time;
            return true;
        }

        public void Stop() => current = null;
    }

    // Attributes -------------------------------------------------------------------------------
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}
