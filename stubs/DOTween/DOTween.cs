// Small working replacement for DOTween (DG.Tweening): a tween moves a float from its start to its end value
// over its duration, with its ease, as the host's frame step (ManualUpdate) advances it.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T p_value);

    public enum Ease
    {
        Linear,
        OutQuad
    }

    public static class DOTween
    {
        private static readonly List<Tweener> s_tweens = new List<Tweener>();

        public static Tweener To(DOGetter<float> p_getter, DOSetter<float> p_setter, float p_endValue, float p_duration)
        {
            Tweener tweener = new Tweener(p_getter, p_setter, p_endValue, p_duration);
            s_tweens.Add(tweener);
            return tweener;
        }

        /// <summary>The host's frame step: advances every running tween.</summary>
        public static void ManualUpdate(float p_deltaTime)
        {
            // Tweens advance only here, by one delta. In DOTween, tweens update on their own each
            // frame, and ManualUpdate moves only the tweens set to the manual update type.
            foreach (Tweener tweener in s_tweens.ToArray())
            {
                if (tweener.Advance(p_deltaTime))
                {
                    s_tweens.Remove(tweener);
                }
            }
        }
    }

    public class Tweener
    {
        private readonly DOGetter<float> _getter;
        private readonly DOSetter<float> _setter;
        private readonly float _endValue;
        private readonly float _duration;
        private Ease _ease = Ease.OutQuad;
        private float _startValue;
        private float _elapsed;
        private bool _isStarted;
        private bool _isKilled;

        internal Tweener(DOGetter<float> p_getter, DOSetter<float> p_setter, float p_endValue, float p_duration)
        {
            _getter = p_getter;
            _setter = p_setter;
            _endValue = p_endValue;
            _duration = p_duration;
        }

        public Tweener SetEase(Ease p_ease)
        {
            _ease = p_ease;
            return this;
        }

        /// <summary>A tween plays from its creation; Play only hands it back.</summary>
        public Tweener Play() => this;

        public void Kill() => _isKilled = true;

        internal bool Advance(float p_deltaTime)
        {
            if (_isKilled)
            {
                return true;
            }

            if (!_isStarted)
            {
                _startValue = _getter();
                _isStarted = true;
            }

            _elapsed = Math.Min(_elapsed + p_deltaTime, _duration);
            float progress = _duration <= 0 ? 1f : _elapsed / _duration;
            if (_ease == Ease.OutQuad)
            {
                progress = 1f - (1f - progress) * (1f - progress);
            }

            _setter(_startValue + (_endValue - _startValue) * progress);
            return _elapsed >= _duration;
        }
    }
}
