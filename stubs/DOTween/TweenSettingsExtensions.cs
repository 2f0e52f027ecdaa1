// Stand-in for DOTween (DG.Tweening): TweenSettingsExtensions, the chained settings, callbacks and Sequence building.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t) where T : Tween => SetAutoKill(t, true);

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t == null || !t.active || t.m_Parent != null) return t;
            t.m_AutoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.id = objectId;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.target = target;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t == null || !t.active || t.m_Parent != null || t.m_StartupDone) return t;
            t.m_Loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.active || t.m_Parent != null || t.m_StartupDone) return t;
            t.m_Loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.m_Ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || !t.active || t.m_Parent != null || t.m_StartupDone) return t;
            t.m_Delay = delay < 0f ? 0f : delay;
            t.m_ElapsedDelay = 0f;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onPlay = action;
            return t;
        }

        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onPause = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onKill = action;
            return t;
        }

        // Sequences --------------------------------------------------------------------------------

        public static Sequence Append(this Sequence s, Tween t)
        {
            s?.DoAppend(t);
            return s;
        }

        public static Sequence Prepend(this Sequence s, Tween t)
        {
            s?.DoPrepend(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s?.DoJoin(t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s?.DoInsert(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s?.DoAppendInterval(interval);
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            s?.DoPrependInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s?.DoInsertCallback(s.m_Duration, callback);
            return s;
        }

        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            s?.DoInsertCallback(0f, callback);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s?.DoInsertCallback(atPosition, callback);
            return s;
        }
    }
}
