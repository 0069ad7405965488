// Stand-in for DOTween by Demigiant (not DOTween): the ease types and their curves (Robert Penner's equations).
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Lists the ease types and maps each one, through Easing.Evaluate, from a time t in 0..1 to an
    /// eased value. A tween's own overload uses its AnimationCurve when the type is
    /// INTERNAL_Custom. Unset falls back to DOTween.defaultEaseType, or to OutQuad when that is
    /// unset too.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    /// <summary>Eased time for t in 0..1 (0 at the start, 1 at the end; Back and Elastic overshoot).</summary>
    public static class Easing
    {
        const float PiOver2 = (float)(Math.PI / 2);
        const float TwoPi = (float)(Math.PI * 2);

        internal static float Evaluate(Tween t, float time)
        {
            if (t.easeType == Ease.INTERNAL_Custom && t.easeCurve != null) return t.easeCurve.Evaluate(time);
            return Evaluate(t.easeType, time, t.easeOvershoot);
        }

        public static float Evaluate(Ease ease, float t, float overshoot = 1.70158f)
        {
            if (t <= 0) return ease == Ease.INTERNAL_Zero ? 1 : 0;
            if (t >= 1) return 1;
            float s = overshoot;
            switch (ease)
            {
                case Ease.Unset: return Evaluate(DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType, t, overshoot);
                // Flash, InFlash, OutFlash and InOutFlash are plain linear in this stub, unlike
                // DOTween, where they flash back and forth.
                case Ease.Linear: case Ease.Flash: case Ease.InFlash: case Ease.OutFlash: case Ease.InOutFlash: case Ease.INTERNAL_Custom: return t;
                case Ease.INTERNAL_Zero: return 1;
                case Ease.InSine: return 1 - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { var u = t - 1; return u * u * u + 1; }
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { var u = t - 1; return 1 - u * u * u * u; }
                case Ease.InOutQuart: { if (t < 0.5f) return 8 * t * t * t * t; var u = t - 1; return 1 - 8 * u * u * u * u; }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { var u = t - 1; return 1 + u * u * u * u * u; }
                case Ease.InOutQuint: { if (t < 0.5f) return 16 * t * t * t * t * t; var u = t - 1; return 1 + 16 * u * u * u * u * u; }
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: { var u = t - 1; return (float)Math.Sqrt(1 - u * u); }
                case Ease.InOutCirc: return t < 0.5f ? 0.5f * (1 - (float)Math.Sqrt(1 - 4 * t * t)) : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { var u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack:
                {
                    var s2 = s * 1.525f;
                    if (t < 0.5f) { var u = 2 * t; return 0.5f * (u * u * ((s2 + 1) * u - s2)); }
                    var v = 2 * t - 2; return 0.5f * (v * v * ((s2 + 1) * v + s2) + 2);
                }
                // The elastic eases here use a fixed period and ignore the overshoot argument,
                // unlike DOTween, which takes amplitude and period from the tween.
                case Ease.InElastic: return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075f) * TwoPi / 0.3f));
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075f) * TwoPi / 0.3f)) + 1;
                case Ease.InOutElastic:
                {
                    var u = 2 * t - 1;
                    if (u < 0) return -0.5f * (float)(Math.Pow(2, 10 * u) * Math.Sin((u - 0.1125f) * TwoPi / 0.45f));
                    return (float)(Math.Pow(2, -10 * u) * Math.Sin((u - 0.1125f) * TwoPi / 0.45f)) * 0.5f + 1;
                }
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) * 0.5f : OutBounce(2 * t - 1) * 0.5f + 0.5f;
            }
            return t;
        }

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }
}
