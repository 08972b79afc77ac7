// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators, resumed in the frame phase its last yield asks for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Now, Update, Fixed, EndOfFrame }

        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Phase waitPhase;
        private int waitAfter;
        private float resumeTime;
        private Coroutine waitFor;
        private bool running;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }

        internal void Step(Phase phase)
        {
            if (finished || running) return;
            if (phase != Phase.Now)
            {
                if (phase != waitPhase || PhaseCounter(phase) <= waitAfter) return;
                if (Time.time + 0.00001f < resumeTime) return;
                if (waitFor != null && !waitFor.finished) return;
            }
            running = true;
            try
            {
                Advance();
            }
            finally
            {
                running = false;
            }
        }

        /// <summary>A yield waits for a later frame, or for a later fixed step or end of frame.</summary>
        private static int PhaseCounter(Phase phase)
        {
            switch (phase)
            {
                case Phase.Fixed: return Engine.fixedPhase;
                case Phase.EndOfFrame: return Engine.endOfFramePhase;
                default: return Time.frameCount;
            }
        }

        private void Advance()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                var nested = yielded as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                Wait(yielded);
                return;
            }
            Stop();
        }

        private void Wait(object yielded)
        {
            waitFor = yielded as Coroutine;
            resumeTime = 0f;
            var seconds = yielded as WaitForSeconds;
            if (seconds != null) resumeTime = Time.time + seconds.seconds;
            if (yielded is WaitForEndOfFrame) waitPhase = Phase.EndOfFrame;
            else if (yielded is WaitForFixedUpdate) waitPhase = Phase.Fixed;
            else waitPhase = Phase.Update;
            waitAfter = PhaseCounter(waitPhase);
        }
    }
}
