// Stand-in for DOTween (DG.Tweening): Sequence, a timeline of nested tweens, intervals and callbacks.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public float end;
            public Tween tween;
            public TweenCallback callback;
        }

        // Kept in start order; items that start together keep the order they were added in.
        readonly List<Item> m_Items = new List<Item>();
        float m_LastInsert;
        // Local position reached so far in the current loop; -1 until the loop has begun.
        float m_Cursor = -1f;
        int m_CursorLoop;

        internal Sequence()
        {
            m_Ease = Ease.Linear;
            TweenManager.Add(this);
        }

        bool CanAdd()
        {
            return active && !m_StartupDone && m_Parent == null;
        }

        void AddItem(Item item)
        {
            int i = m_Items.Count;
            while (i > 0 && m_Items[i - 1].start > item.start) i--;
            m_Items.Insert(i, item);
            if (item.end > m_Duration) m_Duration = item.end;
        }

        internal void DoInsert(float atPosition, Tween t)
        {
            if (!CanAdd() || t == null || !t.active || t.m_Parent != null || t == this || t.m_StartupDone) return;
            TweenManager.Remove(t);
            t.m_Parent = this;
            atPosition += t.m_Delay;
            t.m_Delay = 0f;
            t.m_ElapsedDelay = 0f;
            if (t.m_Loops < 0) t.m_Loops = 1;
            t.m_AutoKill = false;
            m_LastInsert = atPosition;
            AddItem(new Item { start = atPosition, end = atPosition + t.FullDuration, tween = t });
        }

        internal void DoAppend(Tween t) => DoInsert(m_Duration, t);

        internal void DoJoin(Tween t) => DoInsert(m_LastInsert, t);

        internal void DoPrepend(Tween t)
        {
            if (!CanAdd() || t == null || !t.active || t.m_Parent != null || t == this || t.m_StartupDone) return;
            float shift = t.m_Delay + (t.m_Loops < 0 ? t.m_Duration : t.FullDuration);
            Shift(shift);
            DoInsert(0f, t);
            m_LastInsert = 0f;
        }

        internal void DoAppendInterval(float interval)
        {
            if (!CanAdd()) return;
            m_Duration += interval;
        }

        internal void DoPrependInterval(float interval)
        {
            if (!CanAdd()) return;
            Shift(interval);
        }

        internal void DoInsertCallback(float atPosition, TweenCallback callback)
        {
            if (!CanAdd() || callback == null) return;
            AddItem(new Item { start = atPosition, end = atPosition, callback = callback });
        }

        void Shift(float by)
        {
            foreach (Item item in m_Items)
            {
                item.start += by;
                item.end += by;
            }
            m_LastInsert += by;
            m_Duration += by;
        }

        internal override void Startup()
        {
        }

        // Local position on the sequence's own timeline for a loop and a fraction through it.
        float LocalAt(int loop, float n)
        {
            bool back = m_LoopType == LoopType.Yoyo && (loop & 1) == 1;
            return EaseManager.Evaluate(m_Ease, back ? 1f - n : n) * m_Duration;
        }

        internal override void ApplyPosition(float from, float to, bool withCallbacks)
        {
            Locate(to, out int loop, out float n);
            if (to < from && loop == m_CursorLoop)
            {
                MoveLocal(LocalAt(loop, n), withCallbacks);
                return;
            }
            if (loop < m_CursorLoop)
            {
                RewindValues();
                withCallbacks = false;
            }
            while (m_CursorLoop < loop)
            {
                MoveLocal(LocalAt(m_CursorLoop, 1f), withCallbacks);
                if (!active) return;
                m_CursorLoop++;
                if (m_LoopType != LoopType.Yoyo)
                {
                    RewindItems();
                    m_Cursor = -1f;
                }
            }
            MoveLocal(LocalAt(loop, n), withCallbacks);
        }

        void MoveLocal(float to, bool withCallbacks)
        {
            float from = m_Cursor;
            if (to > from)
            {
                foreach (Item item in m_Items.ToArray())
                {
                    if (!active) return;
                    if (item.callback != null)
                    {
                        if (withCallbacks && from < item.start && item.start <= to) Fire(item.callback);
                        continue;
                    }
                    Tween t = item.tween;
                    if (!t.active || to < item.start || t.TargetDestroyed) continue;
                    if (from >= item.end && t.m_Complete) continue;
                    t.MoveTo(System.Math.Min(to - item.start, item.end - item.start), withCallbacks);
                }
            }
            else if (to < from)
            {
                for (int i = m_Items.Count - 1; i >= 0; i--)
                {
                    if (!active) return;
                    Item item = m_Items[i];
                    if (item.callback != null)
                    {
                        if (withCallbacks && to <= item.start && item.start < from) Fire(item.callback);
                        continue;
                    }
                    Tween t = item.tween;
                    if (!t.active || from <= item.start || to >= item.end || t.TargetDestroyed) continue;
                    t.MoveTo(System.Math.Max(to - item.start, 0f), withCallbacks);
                }
            }
            m_Cursor = to;
        }

        void RewindItems()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                Tween t = m_Items[i].tween;
                if (t != null && t.active && !t.TargetDestroyed) t.DoRewind(true);
            }
        }

        internal override void RewindValues()
        {
            RewindItems();
            m_Cursor = -1f;
            m_CursorLoop = 0;
        }

        internal override void KillNested()
        {
            foreach (Item item in m_Items)
            {
                if (item.tween != null) item.tween.DoKill();
            }
        }

        internal override void KillNestedSilently()
        {
            foreach (Item item in m_Items)
            {
                if (item.tween != null) item.tween.KillSilently();
            }
        }
    }
}
