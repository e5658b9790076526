// Stand-in for Unity's coroutines: Coroutine, the yield instructions and AsyncOperation.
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

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone exists in this stub; Unity's AsyncOperation also has progress,
        /// allowSceneActivation, priority and the completed event.
        /// </summary>
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { None, Frame, Seconds, EndOfFrame, Fixed, Other, Poll }

        static readonly List<Coroutine> s_All = new List<Coroutine>();

        readonly MonoBehaviour m_Owner;
        readonly IEnumerator m_Routine;
        internal bool m_Done;
        Wait m_Wait;
        int m_Frame;          // frame of the yield
        double m_Until;       // WaitForSeconds: scaled time to resume at
        object m_Poll;        // CustomYieldInstruction / AsyncOperation
        List<Coroutine> m_Waiters;

        Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            s_All.Add(c);
            c.Step();
            return c;
        }

        void Step()
        {
            if (m_Done) return;
            m_Wait = Wait.None;
            object y;
            try
            {
                if (!m_Routine.MoveNext()) { Finish(); return; }
                y = m_Routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e, m_Owner);
                Finish();
                return;
            }
            if (m_Done) return; // stopped from inside its own step
            m_Frame = Time.frameCount;
            if (y == null) { m_Wait = Wait.Frame; return; }
            var wfs = y as WaitForSeconds;
            if (wfs != null) { m_Wait = Wait.Seconds; m_Until = Time.s_Time + wfs.m_Seconds; return; }
            if (y is WaitForEndOfFrame)
            {
                m_Wait = Wait.EndOfFrame;
                if (PlayerLoop.s_InFrame && !PlayerLoop.s_PastEndOfFrame) m_Frame--; // resumes at this frame's end
                return;
            }
            if (y is WaitForFixedUpdate) { m_Wait = Wait.Fixed; return; }
            var co = y as Coroutine;
            if (co == null)
            {
                var nested = y as IEnumerator;
                if (nested != null && !(y is CustomYieldInstruction))
                    co = m_Owner.StartCoroutine(nested);
            }
            if (co != null)
            {
                if (co.m_Done) { m_Wait = Wait.Frame; return; }
                m_Wait = Wait.Other;
                if (co.m_Waiters == null) co.m_Waiters = new List<Coroutine>();
                co.m_Waiters.Add(this);
                return;
            }
            if (y is CustomYieldInstruction || y is AsyncOperation) { m_Wait = Wait.Poll; m_Poll = y; return; }
            m_Wait = Wait.Frame; // any other value (0, 1, a string...) waits one frame
        }

        void Finish()
        {
            m_Done = true;
            s_All.Remove(this);
            if (m_Waiters == null) return;
            var w = m_Waiters;
            m_Waiters = null;
            foreach (var c in w) if (!c.m_Done && c.m_Wait == Wait.Other) c.Step();
        }

        internal void Stop()
        {
            m_Done = true;
            s_All.Remove(this);
        }

        bool Ready(int phase)
        {
            switch (m_Wait)
            {
                case Wait.Fixed: return phase == PlayerLoop.PhaseFixed && Time.frameCount > m_Frame;
                case Wait.Frame: return phase == PlayerLoop.PhaseCoroutines && Time.frameCount > m_Frame;
                case Wait.Seconds: return phase == PlayerLoop.PhaseCoroutines && Time.frameCount > m_Frame && Time.s_Time >= m_Until - 1e-9;
                case Wait.EndOfFrame: return phase == PlayerLoop.PhaseEndOfFrame && Time.frameCount > m_Frame;
                case Wait.Poll:
                    if (phase != PlayerLoop.PhaseCoroutines || Time.frameCount <= m_Frame) return false;
                    var op = m_Poll as AsyncOperation;
                    return op != null ? op.isDone : !((CustomYieldInstruction)m_Poll).keepWaiting;
                default: return false;
            }
        }

        // Resumes every coroutine whose wait ends in this phase (ones started during the phase wait for the next).
        internal static void RunPhase(int phase)
        {
            foreach (var c in s_All.ToArray())
                if (!c.m_Done && c.Ready(phase)) c.Step();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in s_All.ToArray()) if (c.m_Owner == owner) c.Stop();
        }

        internal static void Clear() { s_All.Clear(); }
    }
}
