using UnityEngine;

namespace EvlaLor
{
    /// <summary>
    /// Tweens a Vector2, used for slides and scrolling of anchored positions.
    /// </summary>
    public class Vector2Tween : TypeTween<Vector2>
    {
        protected override Vector2 Interpolate(Vector2 from, Vector2 to, float t)
        {
            return from + (to - from) * t;
        }
    }
}
