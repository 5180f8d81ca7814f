// Stand-in for Unity's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame) (plain replacement for the engine; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine: a stack of nested enumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal bool m_done;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_wait;
        private int m_waitFrame;
        private float m_waitUntil;

        internal static Coroutine Start(MonoBehaviour _owner, IEnumerator _routine)
        {
            var c = new Coroutine { m_owner = _owner };
            c.m_stack.Push(_routine);
            EngineHost.s_coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal void Stop()
        {
            if (m_done) return;
            m_done = true;
            m_stack.Clear();
            EngineHost.s_coroutines.Remove(this);
        }

        // Whether what it waits for is over; _endOfFrame: the end-of-frame pass.
        internal bool Ready(bool _endOfFrame)
        {
            if (m_done) return false;
            if (m_wait is WaitForEndOfFrame) return _endOfFrame;
            if (_endOfFrame || Time.frameCount <= m_waitFrame) return false;
            if (m_wait is WaitForSeconds) return Time.time >= m_waitUntil - 1e-5f;
            if (m_wait is Coroutine c) return c.m_done;
            return true;
        }

        // Runs the coroutine until its next wait.
        internal void Advance()
        {
            while (!m_done)
            {
                if (m_stack.Count == 0)
                {
                    Stop();
                    foreach (var p in EngineHost.s_coroutines.ToArray()) if (p.m_wait == this && !p.m_done) p.Advance();
                    return;
                }
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_done) return;   // stopped from inside itself (StopAllCoroutines)
                if (!more) { m_stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator e2) { m_stack.Push(e2); continue; }
                if (y is Coroutine c && c.m_done) continue;
                m_wait = y;
                m_waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) m_waitUntil = Time.time + w.m_Seconds;
                return;
            }
        }
    }
}
