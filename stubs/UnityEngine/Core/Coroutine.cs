// Plain stand-in for the Unity engine: coroutines and their yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running routine: a stack of IEnumerators (a yielded IEnumerator runs nested, the caller resumes
    /// after it). Stepped once a frame after Update, while its owner's object is active.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        readonly List<Coroutine> waiters = new List<Coroutine>();
        object wait;
        int readyFrame;
        double readyTime;

        Coroutine(MonoBehaviour owner, IEnumerator e) { this.owner = owner; stack.Push(e); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) return null;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner?.name}' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, e);
            running.Add(c);
            c.Advance();
            return c;
        }

        internal void Stop() { done = true; running.Remove(this); }
        /// <summary>Ended by itself: routines waiting on it resume at once.</summary>
        void Finish()
        {
            Stop();
            foreach (var w in waiters) if (!w.done && w.wait == this) w.Advance();
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running.ToArray()) if (c.owner == (object)owner) c.Stop();
        }

        bool Ready => wait switch
        {
            WaitForSeconds _ => Time.frameCount >= readyFrame && Time.timeD + 1e-5 >= readyTime,
            Coroutine c => c.done,
            _ => Time.frameCount >= readyFrame,
        };

        void Advance()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception ex) { EngineHost.LogException(ex); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is Coroutine co && !co.done) co.waiters.Add(this);
                readyFrame = Time.frameCount + 1;
                if (wait is WaitForSeconds w) readyTime = Time.timeD + w.seconds;
                return;
            }
        }

        /// <summary>Steps every routine that was running when the phase began and whose wait is over.</summary>
        internal static void StepAll()
        {
            foreach (var c in running.ToArray())
                if (!c.done && c.Ready) c.Advance();
        }
    }
}
