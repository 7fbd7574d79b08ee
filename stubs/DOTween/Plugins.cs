// Stand-in for DOTween's value plugins, options and easing (DG.Tweening.Plugins, .Plugins.Core, .Plugins.Options, .Core): how each value type moves.
using System;
using UnityEngine;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These option structs are empty, so no tween carries plugin settings; DOTween's option
    /// structs hold settings such as snapping.
    /// </summary>
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct QuaternionOptions { }
    public struct ColorOptions { }
}

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        public abstract T2 ToEnd(T1 value);
        public abstract T1 Evaluate(T2 start, T2 end, float t);
    }
}

namespace DG.Tweening.Plugins
{
    public class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        public override float ToEnd(float value) { return value; }
        public override float Evaluate(float start, float end, float t) { return start + (end - start) * t; }
    }

    public class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        public override Vector3 ToEnd(Vector3 value) { return value; }
        public override Vector3 Evaluate(Vector3 start, Vector3 end, float t) { return Vector3.LerpUnclamped(start, end, t); }
    }

    public class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        public override Color ToEnd(Color value) { return value; }
        public override Color Evaluate(Color s, Color e, float t) { return new Color(s.r + (e.r - s.r) * t, s.g + (e.g - s.g) * t, s.b + (e.b - s.b) * t, s.a + (e.a - s.a) * t); }
    }

    // Rotates by euler angles along the shortest way on each axis (RotateMode.Fast).
    public class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        public override Vector3 ToEnd(Quaternion value) { return value.eulerAngles; }
        public override Quaternion Evaluate(Vector3 start, Vector3 end, float t)
        {
            return Quaternion.Euler(start.x + Short(end.x - start.x) * t, start.y + Short(end.y - start.y) * t, start.z + Short(end.z - start.z) * t);
        }
        private static float Short(float d) { d %= 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }
    }
}

namespace DG.Tweening.Core
{
    public static class EaseManager
    {
        public static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            float u = t - 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCubic: return t * t * t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: return u * u * ((s + 1) * u + s) + 1;
                default: return 1 - u * u;
            }
        }
    }
}
