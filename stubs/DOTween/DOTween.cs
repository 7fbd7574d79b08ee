// Stand-in for DOTween's DOTween class and shortcut/settings extensions (DG.Tweening): creates and steps tweens.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static readonly FloatPlugin _float = new FloatPlugin();
        internal static readonly Vector3Plugin _vector3 = new Vector3Plugin();
        internal static readonly QuaternionPlugin _quaternion = new QuaternionPlugin();
        internal static readonly ColorPlugin _color = new ColorPlugin();

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(null, getter, setter, endValue, duration, _float);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        internal static void Add(Tween t) { _tweens.Add(t); }
        internal static void Remove(Tween t) { _tweens.Remove(t); }
        internal static void Clear() { _tweens.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Tween t in _tweens.ToArray())
            {
                try { t.Advance(dt); }
                catch (System.Exception e) { t._killed = true; Engine.Fail("tween", e); }
            }
            _tweens.RemoveAll(t => t._killed);
        }

        internal static int ForTarget(object target, bool complete)
        {
            Tween[] found = _tweens.Where(t => !t._killed && ReferenceEquals(t._target, target)).ToArray();
            foreach (Tween t in found) if (complete) t.Complete(); else t.Kill();
            return found.Length;
        }
    }

    public static class ShortcutExtensions
    {
        private static TweenerCore<Vector3, Vector3, VectorOptions> V3(Object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, g, s, end, duration, DOTween._vector3);
        }

        /// <summary>
        /// snapping is ignored here and in the other move shortcuts, so positions are never
        /// rounded; in DOTween, snapping rounds the tweened values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.position, x => target.position = x, endValue, duration);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 p = target.localPosition;
            return V3(target, () => target.localPosition, x => target.localPosition = new Vector3(x.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, p.y, p.z), duration);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 p = target.localPosition;
            return V3(target, () => target.localPosition, x => target.localPosition = new Vector3(target.localPosition.x, x.y, target.localPosition.z), new Vector3(p.x, endValue, p.z), duration);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
        /// <summary>
        /// mode is ignored, and every rotation takes the shortest way on each axis; DOTween's
        /// RotateMode.FastBeyond360 can turn past 360 degrees.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, () => target.rotation, x => target.rotation = x, endValue, duration, DOTween._quaternion);
        }
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            Color c = target.color;
            return new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, x => target.color = x, new Color(c.r, c.g, c.b, endValue), duration, DOTween._color);
        }

        public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.ForTarget(target, true); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t._ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t._delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t._loops = loops == 0 ? 1 : loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t._onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t._onUpdate = action; return t; }
    }
}
