// Stand-in for Unity's coroutine scheduler, Coroutine and yield instructions (written for this project; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs coroutines for MonoBehaviours from one shared static list. Start advances a routine to
    /// its first yield and records what it waits for: the next frame, seconds of game time, the end
    /// of the frame, an AsyncOperation, or another coroutine. EngineLoop then calls ResumeFrame and
    /// ResumeEndOfFrame each frame to advance the ones whose wait is over. A coroutine waiting on
    /// another is resumed through the waiters list when Finish ends that one. A yielded IEnumerator
    /// becomes a child coroutine, linked by nested so that Stop ends both. Invoke looks up a
    /// parameterless method by name up the type hierarchy, and RunInvokes calls it once game time
    /// reaches the delay. Forget drops a behaviour's coroutines and pending invokes.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Operation, Routine }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Wait wait;
        internal int yieldFrame;
        internal float resumeTime;
        internal AsyncOperation operation;
        internal Coroutine awaited;                                   // the coroutine this one waits for
        internal Coroutine nested;                                    // child started for a yielded IEnumerator
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        // Only StartCoroutine makes coroutines.
        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        private sealed class PendingInvoke
        {
            public MonoBehaviour target;
            public MethodInfo method;
            public float time;
        }

        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        internal static void Clear()
        {
            running.Clear();
            invokes.Clear();
        }

        // Runs the routine to its first yield at once, as Unity does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            running.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            if (co.done)
            {
                return;
            }
            co.wait = Coroutine.Wait.None;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Exception(e);
                more = false;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            co.yieldFrame = Time.frameCount;
            object y = co.routine.Current;
            if (y is WaitForSeconds)
            {
                co.wait = Coroutine.Wait.Seconds;
                co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                co.wait = Coroutine.Wait.EndOfFrame;
            }
            else if (y is AsyncOperation)
            {
                co.wait = Coroutine.Wait.Operation;
                co.operation = (AsyncOperation)y;
            }
            else if (y is Coroutine)
            {
                var target = (Coroutine)y;
                if (target.done)
                {
                    co.wait = Coroutine.Wait.NextFrame;
                }
                else
                {
                    co.wait = Coroutine.Wait.Routine;
                    co.awaited = target;
                    target.waiters.Add(co);
                }
            }
            else if (y is IEnumerator)
            {
                // A nested routine runs as a child coroutine of the same owner; this one resumes when it ends.
                var child = new Coroutine { owner = co.owner, routine = (IEnumerator)y };
                co.wait = Coroutine.Wait.Routine;
                co.awaited = child;
                co.nested = child;
                child.waiters.Add(co);
                running.Add(child);
                Advance(child);
            }
            else
            {
                // null and any other value: resume next frame.
                co.wait = Coroutine.Wait.NextFrame;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            var waiters = co.waiters.ToArray();
            co.waiters.Clear();
            foreach (var w in waiters)
            {
                if (!w.done && w.awaited == co)
                {
                    w.awaited = null;
                    Advance(w);
                }
            }
        }

        // Stops the coroutine and the nested routine it is running, if any.
        internal static void Stop(Coroutine co)
        {
            for (; co != null && !co.done; co = co.nested)
            {
                co.done = true;
                running.Remove(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in running.ToArray())
            {
                if (co.owner == owner && co.routine == routine)
                {
                    Stop(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running.ToArray())
            {
                if (co.owner == owner)
                {
                    co.done = true;
                    running.Remove(co);
                }
            }
        }

        // Coroutine phase of a frame (after Update): null / WaitForSeconds / finished operations.
        internal static void ResumeFrame()
        {
            foreach (var co in running.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    Stop(co);
                    continue;
                }
                bool resume;
                switch (co.wait)
                {
                    case Coroutine.Wait.NextFrame:
                        resume = Time.frameCount > co.yieldFrame;
                        break;
                    case Coroutine.Wait.Seconds:
                        resume = Time.frameCount > co.yieldFrame && Time.time >= co.resumeTime;
                        break;
                    case Coroutine.Wait.Operation:
                        resume = co.operation.isDone;
                        break;
                    default:
                        resume = false;
                        break;
                }
                if (resume)
                {
                    Advance(co);
                }
            }
        }

        // End of the frame: WaitForEndOfFrame yielded in this frame or before.
        internal static void ResumeEndOfFrame()
        {
            foreach (var co in running.ToArray())
            {
                if (!co.done && co.wait == Coroutine.Wait.EndOfFrame && co.yieldFrame <= Time.frameCount)
                {
                    co.yieldFrame = Time.frameCount + 1;
                    Advance(co);
                }
            }
        }

        internal static void Invoke(MonoBehaviour target, string methodName, float delay)
        {
            MethodInfo method = null;
            for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, Type.EmptyTypes, null);
            }
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add(new PendingInvoke { target = target, method = method, time = Time.time + delay });
        }

        internal static void RunInvokes()
        {
            foreach (var pending in invokes.ToArray())
            {
                if (pending.target.destroyed)
                {
                    invokes.Remove(pending);
                    continue;
                }
                if (Time.time >= pending.time)
                {
                    invokes.Remove(pending);
                    Messages.Call(pending.target, pending.method);
                }
            }
        }

        internal static void Forget(MonoBehaviour owner)
        {
            StopAll(owner);
            invokes.RemoveAll(p => p.target == owner);
        }
    }
}
