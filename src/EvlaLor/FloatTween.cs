namespace EvlaLor
{
    /// <summary>
    /// Tweens a float, used for alpha and volume fades.
    /// </summary>
    public class FloatTween : TypeTween<float>
    {
        protected override float Interpolate(float from, float to, float t)
        {
            return from + (to - from) * t;
        }
    }
}
