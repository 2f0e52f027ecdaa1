// Stand-in for DOTween (DG.Tweening): ShortcutExtensions, the Transform shortcuts (move, rotate, scale); the transform is the tween's target.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Every shortcut in this class returns a plain Tweener. DOTween's shortcuts return a
        /// TweenerCore with a plugin-options type, such as TweenerCore&lt;Vector3, Vector3,
        /// VectorOptions&gt; for DOMove, so code typed against those return values won't compile
        /// against this stub.
        /// </summary>
        static Tweener Vector(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            var t = new TweenerCore<Vector3>(getter, setter, endValue, duration, Plugins.LerpVector3, target);
            if (snapping) t.m_Snap = Plugins.SnapVector3;
            return t;
        }

        static Tweener Axis(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            var t = new TweenerCore<float>(getter, setter, endValue, duration, Plugins.LerpFloat, target);
            if (snapping) t.m_Snap = Plugins.SnapFloat;
            return t;
        }

        // Move -----------------------------------------------------------------------------------

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.position.z, z => { Vector3 p = target.position; p.z = z; target.position = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.localPosition.z, z => { Vector3 p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, duration, snapping);

        // Rotate ---------------------------------------------------------------------------------

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, false);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, endValue, duration, mode, true);

        // Fast and FastBeyond360 tween the Euler angles from the current ones to the end ones (Fast
        // by the short way round); the AxisAdd modes turn the start rotation by the given angles.
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            DOGetter<Quaternion> get = local ? () => target.localRotation : () => target.rotation;
            DOSetter<Quaternion> set = local ? q => target.localRotation = q : q => target.rotation = q;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                Quaternion start = Quaternion.identity;
                return new TweenerCore<Vector3>(() =>
                {
                    start = get();
                    return Vector3.zero;
                }, v => set(mode == RotateMode.LocalAxisAdd ? start * Quaternion.Euler(v) : Quaternion.Euler(v) * start), endValue, duration, Plugins.LerpVector3, target);
            }
            var t = new TweenerCore<Vector3>(() => get().eulerAngles, v => set(Quaternion.Euler(v)), endValue, duration, Plugins.LerpVector3, target);
            if (mode == RotateMode.Fast) t.m_FixEnd = Plugins.ShortestEuler;
            return t;
        }

        // Scale ----------------------------------------------------------------------------------

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration, false);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, false);

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale.z, z => { Vector3 s = target.localScale; s.z = z; target.localScale = s; }, endValue, duration, false);
    }
}
