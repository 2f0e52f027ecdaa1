// Stand-in for DOTween (DG.Tweening): TweenExtensions, control and queries of a tween. Null, killed and nested tweens are ignored.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        static bool Controllable(Tween t) => t != null && t.active && t.m_Parent == null;

        public static void Complete(this Tween t) => Complete(t, false);

        // withCallbacks: for sequences, also fire the callbacks met on the way to the end.
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (Controllable(t)) t.DoComplete(withCallbacks);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Controllable(t)) return;
            if (complete)
            {
                t.DoComplete(false);
                if (!t.active) return;
            }
            t.DoKill();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (!Controllable(t) || !t.m_Playing) return t;
            t.m_Playing = false;
            Tween.Fire(t.onPause);
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (!Controllable(t) || t.m_Playing || t.m_Complete) return t;
            t.m_Playing = true;
            if (t.m_PlayedOnce) Tween.Fire(t.onPlay);
            return t;
        }

        public static void TogglePause(this Tween t)
        {
            if (!Controllable(t)) return;
            if (t.m_Playing) t.Pause();
            else t.Play();
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!Controllable(t)) return;
            t.DoRewind(includeDelay);
            t.m_Playing = false;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!Controllable(t)) return;
            t.DoRewind(includeDelay);
            t.m_Playing = true;
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.m_Playing && !t.m_Complete;

        public static bool IsComplete(this Tween t) => t != null && t.active && t.m_Complete;

        public static float Delay(this Tween t) => t != null && t.active ? t.m_Delay : 0f;

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return 0f;
            return includeLoops ? t.FullDuration : t.m_Duration;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return 0f;
            if (includeLoops) return t.m_Position;
            t.Locate(t.m_Position, out int _, out float n);
            return n * t.m_Duration;
        }

        public static int CompletedLoops(this Tween t) => t != null && t.active ? t.m_CompletedLoops : 0;

        public static int Loops(this Tween t) => t != null && t.active ? t.m_Loops : 0;

        // Something a coroutine can yield to wait until the tween completes or is killed.
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            if (t == null || !t.active) return null;
            // Unlike DOTween, whose WaitForCompletion and WaitForKill without arguments start a
            // coroutine and return a YieldInstruction, this stub returns a CustomYieldInstruction,
            // which DOTween gives only from the overloads taking returnCustomYieldInstruction.
            return new WaitForCompletionInstruction(t);
        }

        public static CustomYieldInstruction WaitForKill(this Tween t)
        {
            if (t == null || !t.active) return null;
            return new WaitForKillInstruction(t);
        }
    }
}
