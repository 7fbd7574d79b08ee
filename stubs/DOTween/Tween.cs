// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): timed value changes stepped by Engine frames.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InCubic, InBack, OutBack }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object _target;
        internal float _duration, _delay, _elapsed;
        internal int _loops = 1;
        internal Ease _ease = Ease.OutQuad;
        internal TweenCallback _onComplete, _onUpdate;
        internal bool _killed, _playing = true, _started, _nested;

        internal float Length { get { return _loops < 0 ? float.PositiveInfinity : _duration * _loops; } }

        public bool IsPlaying() { return !_killed && _playing; }
        public void Play() { _playing = true; }

        public void Kill(bool complete = false)
        {
            if (_killed) return;
            if (complete) Complete();
            _killed = true;
        }

        public void Complete()
        {
            if (_killed || _loops < 0) return;
            Startup();
            Goto(Length);
            _killed = true;
            _onComplete?.Invoke();
        }

        internal void Startup()
        {
            if (_started) return;
            _started = true;
            OnStartup();
        }

        // Moves the root tween by dt; true once it has finished.
        internal bool Advance(float dt)
        {
            if (_killed || !_playing) return _killed;
            _elapsed += dt;
            if (_elapsed < _delay) return false;
            Startup();
            float t = _elapsed - _delay;
            Goto(Math.Min(t, Length));
            _onUpdate?.Invoke();
            if (t < Length) return false;
            _killed = true;
            _onComplete?.Invoke();
            return true;
        }

        // Sets the state at time t (0..Length) of the whole tween, loops included.
        internal void Goto(float t)
        {
            if (_duration <= 0) { Apply(1f); return; }
            int loop = (int)Math.Floor(t / _duration);
            float local = t - loop * _duration;
            if (loop > 0 && local == 0 && t >= Length) { loop--; local = _duration; }
            Apply(local / _duration);
        }

        internal abstract void OnStartup();
        internal abstract void Apply(float position);
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> _items = new List<(float, Tween)>();

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            t._nested = true;
            _items.Add((atPosition, t));
            _duration = Math.Max(_duration, atPosition + t.Length);
            return this;
        }

        internal override void OnStartup() { }

        internal override void Apply(float position)
        {
            float time = position * _duration;
            foreach (var item in _items)
            {
                float local = time - item.at;
                if (local < 0) continue;
                item.tween._killed = false;
                item.tween.Startup();
                item.tween.Goto(Math.Max(0, Math.Min(local, item.tween.Length)));
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly DOGetter<T1> _getter;
        private readonly DOSetter<T1> _setter;
        private readonly ABSTweenPlugin<T1, T2, TPlugOptions> _plugin;
        private readonly T2 _end;
        private T2 _start;

        internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 end, float duration, ABSTweenPlugin<T1, T2, TPlugOptions> plugin)
        {
            _target = target; _getter = getter; _setter = setter; _end = end; _duration = duration; _plugin = plugin;
            DOTween.Add(this);
        }

        internal override void OnStartup() { _start = _plugin.ToEnd(_getter()); }

        internal override void Apply(float position)
        {
            if (_target is UnityEngine.Object o && !o) { _killed = true; return; }
            _setter(_plugin.Evaluate(_start, _end, position >= 1f ? 1f : EaseManager.Evaluate(_ease, position)));
        }
    }
}
