// Stand-in for DOTween (DG.Tweening): the Ease enum and the easing curves it names.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's Ease also has Flash, InFlash, OutFlash, InOutFlash and internal members after
    /// InOutBounce; this stub stops at InOutBounce, so those names do not exist here.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce
    }

    // Robert Penner's easing equations on a normalized time: 0 at the start, 1 at the end.
    internal static class EaseManager
    {
        /// <summary>
        /// This overshoot and the elastic periods of 0.3 and 0.45 passed below are fixed, and
        /// Evaluate takes only the ease and the time; DOTween instead lets each tween set its own
        /// overshoot, amplitude and period through SetEase.
        /// </summary>
        const float Overshoot = 1.70158f;
        const double HalfPi = Math.PI / 2;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Unset:
                    return Evaluate(DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType, t);
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return (float)(1 - Math.Cos(t * HalfPi));
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t;
                    t -= 1f;
                    return -0.5f * (t * (t - 2f) - 1f);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.InOutCubic:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t + 2f);
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutQuart:
                    t -= 1f;
                    return -(t * t * t * t - 1f);
                case Ease.InOutQuart:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t;
                    t -= 2f;
                    return -0.5f * (t * t * t * t - 2f);
                case Ease.InQuint:
                    return t * t * t * t * t;
                case Ease.OutQuint:
                    t -= 1f;
                    return t * t * t * t * t + 1f;
                case Ease.InOutQuint:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t * t * t + 2f);
                case Ease.InExpo:
                    return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo:
                    return (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    t *= 2f;
                    if (t < 1f) return (float)(0.5 * Math.Pow(2, 10 * (t - 1)));
                    return (float)(0.5 * (2 - Math.Pow(2, -10 * (t - 1))));
                case Ease.InCirc:
                    return (float)-(Math.Sqrt(1 - t * t) - 1);
                case Ease.OutCirc:
                    t -= 1f;
                    return (float)Math.Sqrt(1 - t * t);
                case Ease.InOutCirc:
                    t *= 2f;
                    if (t < 1f) return (float)(-0.5 * (Math.Sqrt(1 - t * t) - 1));
                    t -= 2f;
                    return (float)(0.5 * (Math.Sqrt(1 - t * t) + 1));
                case Ease.InElastic:
                    return InElastic(t, 0.3);
                case Ease.OutElastic:
                    return OutElastic(t, 0.3);
                case Ease.InOutElastic:
                    t *= 2f;
                    if (t < 1f) return 0.5f * InElastic(t, 0.45);
                    return 0.5f + 0.5f * OutElastic(t - 1f, 0.45);
                case Ease.InBack:
                    return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
                case Ease.InBounce:
                    return 1f - OutBounce(1f - t);
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.InOutBounce:
                    if (t < 0.5f) return 0.5f * (1f - OutBounce(1f - t * 2f));
                    return 0.5f * OutBounce(t * 2f - 1f) + 0.5f;
                default:
                    return t;
            }
        }

        static float InElastic(float t, double period)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            double s = period / 4;
            double u = t - 1;
            return (float)-(Math.Pow(2, 10 * u) * Math.Sin((u - s) * 2 * Math.PI / period));
        }

        static float OutElastic(float t, double period)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            double s = period / 4;
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - s) * 2 * Math.PI / period) + 1);
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
