// Stand-in for DOTween (DG.Tweening): Tween, Tweener, their delegates and enums, and the value tweener behind the shortcuts and DOTween.To.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    // A tween's timeline runs from 0 to duration * loops (delay not included). The manager moves
    // playing tweens along it each frame; a Sequence moves the tweens nested in it.
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object id;
        public object target;
        public TweenCallback onPlay;
        public TweenCallback onPause;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        /// <summary>
        /// DOTween's Tween also has public onRewind and onWaypointChange callbacks. This stub has
        /// neither, and its DoRewind fires no callback.
        /// </summary>
        public TweenCallback onKill;

        internal TweenCallback onStart;
        internal bool m_Playing = true;
        internal bool m_AutoKill = DOTween.defaultAutoKill;
        internal float m_Delay;
        internal float m_ElapsedDelay;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = DOTween.defaultLoopType;
        internal Ease m_Ease = DOTween.defaultEaseType;
        internal float m_Position;
        internal int m_CompletedLoops;
        internal bool m_StartupDone;
        internal bool m_PlayedOnce;
        internal bool m_Complete;
        internal Sequence m_Parent;

        internal Tween()
        {
            active = true;
        }

        public bool active { get; internal set; }

        internal bool IsInfinite => m_Loops < 0;
        internal float FullDuration => m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops;

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        // Captures the start values; called once, when the tween first moves.
        internal abstract void Startup();

        // Sets the animated values for a new timeline position, moving forward unless told otherwise.
        internal abstract void ApplyPosition(float from, float to, bool withCallbacks);

        // Puts the animated values back at the start of the timeline, without callbacks.
        internal abstract void RewindValues();

        internal void MoveTo(float to, bool withCallbacks)
        {
            if (!m_StartupDone)
            {
                m_StartupDone = true;
                Startup();
            }
            if (!m_PlayedOnce && withCallbacks)
            {
                m_PlayedOnce = true;
                Fire(onStart);
                if (!active) return;
                Fire(onPlay);
                if (!active) return;
            }
            float full = FullDuration;
            if (to < 0f) to = 0f;
            if (to > full) to = full;
            float from = m_Position;
            int prevLoops = m_CompletedLoops;
            bool wasComplete = m_Complete;
            m_Position = to;
            m_CompletedLoops = CompletedLoopsAt(to);
            m_Complete = !IsInfinite && to >= full;
            ApplyPosition(from, to, withCallbacks);
            if (!active) return;
            Fire(onUpdate);
            if (m_CompletedLoops > prevLoops) Fire(onStepComplete);
            if (m_Complete && !wasComplete) Fire(onComplete);
        }

        int CompletedLoopsAt(float pos)
        {
            if (m_Duration <= 0f) return IsInfinite ? 0 : m_Loops;
            if (!IsInfinite && pos >= FullDuration) return m_Loops;
            int n = (int)(pos / m_Duration);
            return IsInfinite ? n : Math.Min(n, m_Loops);
        }

        // Which loop a timeline position falls in, and how far through that loop (0..1) it is.
        internal void Locate(float pos, out int loop, out float n)
        {
            if (m_Duration <= 0f)
            {
                loop = IsInfinite ? 0 : m_Loops - 1;
                n = 1f;
                return;
            }
            if (!IsInfinite && pos >= FullDuration)
            {
                loop = m_Loops - 1;
                n = 1f;
                return;
            }
            loop = (int)(pos / m_Duration);
            n = (pos - loop * m_Duration) / m_Duration;
            if (n < 0f) n = 0f;
            if (n > 1f) n = 1f;
        }

        internal void DoComplete(bool withCallbacks)
        {
            if (!active || m_Parent != null || IsInfinite) return;
            if (!m_Complete)
            {
                m_ElapsedDelay = m_Delay;
                MoveTo(FullDuration, withCallbacks);
                m_Playing = false;
                if (active && m_AutoKill) DoKill();
            }
        }

        internal void DoKill()
        {
            if (!active) return;
            active = false;
            m_Playing = false;
            TweenManager.Remove(this);
            Fire(onKill);
            KillNested();
        }

        internal virtual void KillNested()
        {
        }

        // Ends the tween without any callback: its target is gone, or the run it belonged to was reset.
        internal void KillSilently()
        {
            if (!active) return;
            active = false;
            m_Playing = false;
            TweenManager.Remove(this);
            KillNestedSilently();
        }

        internal virtual void KillNestedSilently()
        {
        }

        internal void DoRewind(bool includeDelay)
        {
            if (m_StartupDone) RewindValues();
            m_Position = 0f;
            m_CompletedLoops = 0;
            m_Complete = false;
            if (includeDelay) m_ElapsedDelay = 0f;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// DOTween's Tweener carries ChangeStartValue, ChangeEndValue and ChangeValues. This stub's
    /// Tweener adds nothing to Tween, so none of them can be called on it.
    /// </summary>
    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
        }
    }

    // A tweener over one value reached through a getter and a setter.
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly Func<T, T, float, T> m_Lerp;
        internal T m_StartValue;
        internal T m_EndValue;
        // Adjusts the end value once the start value is known (shortest rotation).
        internal Func<T, T, T> m_FixEnd;
        internal Func<T, T> m_Snap;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target = null)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_EndValue = endValue;
            m_Duration = duration < 0f ? 0f : duration;
            m_Lerp = lerp;
            this.target = target;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            m_StartValue = m_Getter();
            if (m_FixEnd != null) m_EndValue = m_FixEnd(m_StartValue, m_EndValue);
        }

        internal override void ApplyPosition(float from, float to, bool withCallbacks)
        {
            Locate(to, out int loop, out float n);
            bool back = m_LoopType == LoopType.Yoyo && (loop & 1) == 1;
            T value;
            if (m_LoopType == LoopType.Incremental) value = m_Lerp(m_StartValue, m_EndValue, loop + EaseManager.Evaluate(m_Ease, n));
            else if (n >= 1f) value = back ? m_StartValue : m_EndValue;
            else if (n <= 0f) value = back ? m_EndValue : m_StartValue;
            else value = m_Lerp(m_StartValue, m_EndValue, EaseManager.Evaluate(m_Ease, back ? 1f - n : n));
            if (m_Snap != null) value = m_Snap(value);
            m_Setter(value);
        }

        internal override void RewindValues()
        {
            m_Setter(m_StartValue);
        }
    }

    // Interpolation for each value type DOTween.To and the shortcuts animate.
    internal static class Plugins
    {
        internal static float LerpFloat(float a, float b, float t) => a + (b - a) * t;
        internal static double LerpDouble(double a, double b, float t) => a + (b - a) * t;
        internal static int LerpInt(int a, int b, float t) => (int)Math.Round(a + (b - a) * (double)t);
        internal static uint LerpUInt(uint a, uint b, float t) => (uint)Math.Round(a + ((double)b - a) * t);
        internal static long LerpLong(long a, long b, float t) => a + (long)Math.Round((b - a) * (double)t);
        internal static ulong LerpULong(ulong a, ulong b, float t) => (ulong)Math.Round(a + ((double)b - a) * t);
        internal static Vector2 LerpVector2(Vector2 a, Vector2 b, float t) => Vector2.LerpUnclamped(a, b, t);
        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        internal static Color LerpColor(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        internal static float SnapFloat(float v) => (float)Math.Round(v);
        internal static Vector2 SnapVector2(Vector2 v) => new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y));
        internal static Vector3 SnapVector3(Vector3 v) => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));

        // Moves each angle of the end by whole turns so the rotation takes the short way round.
        internal static Vector3 ShortestEuler(Vector3 start, Vector3 end)
        {
            return new Vector3(start.x + Shortest(end.x - start.x), start.y + Shortest(end.y - start.y), start.z + Shortest(end.z - start.z));
        }

        static float Shortest(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }
    }

    internal sealed class WaitForCompletionInstruction : CustomYieldInstruction
    {
        readonly Tween m_Tween;

        internal WaitForCompletionInstruction(Tween tween)
        {
            m_Tween = tween;
        }

        public override bool keepWaiting => m_Tween.active && !m_Tween.m_Complete;
    }

    internal sealed class WaitForKillInstruction : CustomYieldInstruction
    {
        readonly Tween m_Tween;

        internal WaitForKillInstruction(Tween tween)
        {
            m_Tween = tween;
        }

        public override bool keepWaiting => m_Tween.active;
    }
}
