// Stand-in for UnityEngine.Rect and UnityEngine.RectOffset: a rectangle, and the padding of a layout group.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public float xMin { get { return x; } }
        public float yMin { get { return y; } }
        public float xMax { get { return x + width; } }
        public float yMax { get { return y + height; } }
    }

    /// <summary>Nothing lays out, so nothing reads the padding.</summary>
    public class RectOffset
    {
        public RectOffset(int left, int right, int top, int bottom) { }
    }
}
