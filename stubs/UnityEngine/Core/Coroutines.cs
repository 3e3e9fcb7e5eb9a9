/*
 * Stands in for Unity's coroutines and yield instructions: Coroutine, YieldInstruction,
 * WaitForSeconds, CustomYieldInstruction and AsyncOperation, and the runner that resumes
 * coroutines each frame. A yielded IEnumerator runs as a nested coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this stub has no priority property.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// A handler added after Complete has run is never called in this stub, while Unity calls a
        /// handler registered after completion right away.
        /// </summary>
        public event Action<AsyncOperation> completed;

        /// <summary>
        /// Called by the coroutine runner before it reads isDone, so an operation finished on
        /// another thread can complete itself on the main thread.
        /// </summary>
        internal virtual void Poll()
        {
        }

        internal void Complete()
        {
            if (isDone)
            {
                return;
            }
            isDone = true;
            progress = 1f;
            completed?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal bool done;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int waitFrame;
        double waitTime;

        /// <summary>
        /// Runs the coroutine until its next yield that has to wait, or to its end.
        /// </summary>
        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        Coroutines.ResumeWaiters(this);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                wait = y;
                waitFrame = Time.frameCount + 1;
                if (y is WaitForSeconds ws)
                {
                    waitTime = Engine.clock + ws.seconds;
                }
                return;
            }
        }

        internal bool WaitsFor(Coroutine c)
        {
            return ReferenceEquals(wait, c);
        }

        internal bool Ready()
        {
            if (Time.frameCount < waitFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Engine.clock >= waitTime - 1e-9;
            }
            if (wait is Coroutine c)
            {
                return c.done;
            }
            if (wait is CustomYieldInstruction cy)
            {
                return !cy.keepWaiting;
            }
            if (wait is AsyncOperation op)
            {
                op.Poll();
                return op.isDone;
            }
            return true;
        }
    }

    /// <summary>
    /// All running coroutines, in the order they were started.
    /// </summary>
    internal static class Coroutines
    {
        static List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.root = routine;
            c.methodName = methodName;
            c.stack.Push(routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        /// <summary>
        /// A coroutine that yielded another one goes on as soon as that one ends.
        /// </summary>
        internal static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.WaitsFor(finished) && c.Ready())
                {
                    c.Advance();
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner) && !c.done && match(c))
                {
                    c.done = true;
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        /// <summary>
        /// Resumes every coroutine whose wait is over. Coroutines started meanwhile already ran
        /// their first step and wait for a later frame.
        /// </summary>
        internal static void Step()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.Ready())
                {
                    c.Advance();
                }
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running)
            {
                c.done = true;
            }
            running.Clear();
        }
    }
}
