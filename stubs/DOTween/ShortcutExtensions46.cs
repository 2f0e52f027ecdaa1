// Stand-in for DOTween (DG.Tweening): ShortcutExtensions46, the uGUI shortcuts (RectTransform anchored position, Graphic colour and fade); the component is the tween's target.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// As in ShortcutExtensions, these return a plain Tweener, where DOTween returns
    /// TweenerCore&lt;Vector2, Vector2, VectorOptions&gt; for the anchored-position tweens and
    /// TweenerCore&lt;Color, Color, ColorOptions&gt; for colour and fade.
    /// </summary>
    public static class ShortcutExtensions46
    {
        static Tweener Axis(Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            var t = new TweenerCore<float>(getter, setter, endValue, duration, Plugins.LerpFloat, target);
            if (snapping) t.m_Snap = Plugins.SnapFloat;
            return t;
        }

        // RectTransform --------------------------------------------------------------------------

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            var t = new TweenerCore<Vector2>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Plugins.LerpVector2, target);
            if (snapping) t.m_Snap = Plugins.SnapVector2;
            return t;
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.anchoredPosition.x, x => { Vector2 p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, snapping);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.anchoredPosition.y, y => { Vector2 p = target.anchoredPosition; p.y = y; target.anchoredPosition = p; }, endValue, duration, snapping);

        // Graphic, Image, Text -------------------------------------------------------------------

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => new TweenerCore<Color>(() => target.color, c => target.color = c, endValue, duration, Plugins.LerpColor, target);

        public static Tweener DOColor(this Image target, Color endValue, float duration) => DOColor((Graphic)target, endValue, duration);

        public static Tweener DOColor(this Text target, Color endValue, float duration) => DOColor((Graphic)target, endValue, duration);

        // Tweens the alpha only; the other channels are read back each time.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Axis(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, false);

        public static Tweener DOFade(this Image target, float endValue, float duration) => DOFade((Graphic)target, endValue, duration);

        public static Tweener DOFade(this Text target, float endValue, float duration) => DOFade((Graphic)target, endValue, duration);
    }
}
