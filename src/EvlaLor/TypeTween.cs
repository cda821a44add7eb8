using UnityEngine;

namespace EvlaLor
{
    /// <summary>
    /// Moves a value from one end to the other over a duration, shaped by a curve. The owner calls
    /// Loop once a frame; each Loop advances by Time.deltaTime and raises OnChange with the new
    /// value, the last one with exactly the end value.
    /// </summary>
    public abstract class TypeTween<T>
    {
        public delegate void OnChangeEvent(T currentValue);
        public event OnChangeEvent OnChange;

        private T _from;
        private T _to;
        private float _duration;
        private float _elapsed;
        private AnimationCurve _curve;

        /// <summary>
        /// True from Tween until the end value has been reached or Stop is called.
        /// </summary>
        public bool tweening { get; private set; }

        /// <summary>
        /// Starts over from the beginning, replacing any tween still running.
        /// </summary>
        public void Tween(T from, T to, float duration, AnimationCurve curve)
        {
            _from = from;
            _to = to;
            _duration = duration;
            _curve = curve;
            _elapsed = 0f;
            tweening = true;
        }

        /// <summary>
        /// Does nothing while no tween runs. A duration of 0 ends on the first call.
        /// </summary>
        public void Loop()
        {
            if (!tweening)
                return;

            _elapsed += Time.deltaTime;
            T value = _to;
            if (_elapsed < _duration)
                value = Interpolate(_from, _to, _curve.Evaluate(_elapsed / _duration));
            else
                tweening = false;

            if (OnChange != null)
                OnChange(value);
        }

        /// <summary>
        /// Ends the tween where it is, without a further OnChange.
        /// </summary>
        public void Stop()
        {
            tweening = false;
        }

        protected abstract T Interpolate(T from, T to, float t);
    }
}
