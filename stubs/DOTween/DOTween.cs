// Stand-in for DOTween (DG.Tweening): the DOTween entry class and the manager that advances tweens on the engine's player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static float timeScale = 1f;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultAutoKill = true;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float>(getter, setter, endValue, duration, Plugins.LerpFloat);

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
            => new TweenerCore<double>(getter, setter, endValue, duration, Plugins.LerpDouble);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => new TweenerCore<int>(getter, setter, endValue, duration, Plugins.LerpInt);

        public static Tweener To(DOGetter<uint> getter, DOSetter<uint> setter, uint endValue, float duration)
            => new TweenerCore<uint>(getter, setter, endValue, duration, Plugins.LerpUInt);

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
            => new TweenerCore<long>(getter, setter, endValue, duration, Plugins.LerpLong);

        public static Tweener To(DOGetter<ulong> getter, DOSetter<ulong> setter, ulong endValue, float duration)
            => new TweenerCore<ulong>(getter, setter, endValue, duration, Plugins.LerpULong);

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new TweenerCore<Vector2>(getter, setter, endValue, duration, Plugins.LerpVector2);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new TweenerCore<Vector3>(getter, setter, endValue, duration, Plugins.LerpVector3);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new TweenerCore<Color>(getter, setter, endValue, duration, Plugins.LerpColor);

        // A virtual tween: a float running from startValue to endValue, handed to the setter.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return new TweenerCore<float>(() => v, x =>
            {
                v = x;
                setter(x);
            }, endValue, duration, Plugins.LerpFloat);
        }

        // Tweens only the alpha of a colour; the other channels are read back each time.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(() => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, endValue, duration, Plugins.LerpFloat);
        }

        public static Sequence Sequence() => new Sequence();

        // Kills the tweens whose id or target equals the given object (ids are compared with Equals).
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (Tween t in TweenManager.Snapshot())
            {
                if (!t.active || !Matches(t, targetOrId)) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Snapshot())
            {
                if (!t.active) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (Tween t in TweenManager.Snapshot())
            {
                if (!t.active || t.m_Complete || t.IsInfinite || !Matches(t, targetOrId)) continue;
                t.DoComplete(withCallbacks);
                n++;
            }
            return n;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            if (targetOrId == null) return false;
            foreach (Tween t in TweenManager.Snapshot())
            {
                if (t.active && Matches(t, targetOrId) && (!alsoCheckIfIsPlaying || (t.m_Playing && !t.m_Complete))) return true;
            }
            return false;
        }

        public static int TotalActiveTweens() => TweenManager.Snapshot().Length;

        // Drops every tween without callbacks, as at a fresh start.
        public static void Clear(bool destroy = false) => TweenManager.Clear();

        static bool Matches(Tween t, object targetOrId)
        {
            return (t.id != null && targetOrId.Equals(t.id)) || (t.target != null && targetOrId.Equals(t.target));
        }
    }

    // Keeps the playing top-level tweens and advances them after the behaviours' Update each frame.
    internal static class TweenManager
    {
        static readonly List<Tween> s_Active = new List<Tween>();
        static TweenManager()
        {
            PlayerLoop.Resetting += Clear;
        }

        internal static Tween[] Snapshot() => s_Active.ToArray();

        internal static void Add(Tween t)
        {
            PlayerLoop.Updating -= Update;
            PlayerLoop.Updating += Update;
            s_Active.Add(t);
        }

        internal static void Remove(Tween t)
        {
            s_Active.Remove(t);
        }

        internal static void Clear()
        {
            foreach (Tween t in s_Active.ToArray()) t.KillSilently();
            s_Active.Clear();
        }

        static void Update()
        {
            if (s_Active.Count == 0) return;
            // Every tween here steps with the scaled Time.deltaTime on one update. Real DOTween
            // also offers fixed, late and timescale-independent updates, and this stub has none of
            // them.
            float dt = Time.deltaTime * DOTween.timeScale;
            foreach (Tween t in s_Active.ToArray())
            {
                if (!t.active || t.m_Parent != null || !t.m_Playing) continue;
                if (t.TargetDestroyed)
                {
                    t.KillSilently();
                    continue;
                }
                float step = dt * t.timeScale;
                if (t.m_ElapsedDelay < t.m_Delay)
                {
                    t.m_ElapsedDelay += step;
                    if (t.m_ElapsedDelay < t.m_Delay) continue;
                    step = t.m_ElapsedDelay - t.m_Delay;
                    t.m_ElapsedDelay = t.m_Delay;
                }
                try
                {
                    t.MoveTo(t.m_Position + step, true);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.DoKill();
                    continue;
                }
                if (t.active && t.m_Complete)
                {
                    t.m_Playing = false;
                    if (t.m_AutoKill) t.DoKill();
                }
            }
        }
    }
}
