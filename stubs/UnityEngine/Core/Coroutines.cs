// Stand-in for UnityEngine coroutines and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>
        /// Any yielded value other than a Coroutine waits exactly one frame in this stub, whereas
        /// Unity honours yield instructions such as WaitForSeconds for their full time.
        /// </summary>
        internal bool Ready() => !done && (waitingOn is Coroutine inner ? inner.done : Time.frameCount > yieldFrame);

        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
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
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = top.Current;
                yieldFrame = Time.frameCount;
                return;
            }
        }
    }

    public class AsyncOperation
    {
        internal Action perform;
        internal int requestedFrame = Time.frameCount;

        public bool isDone { get; private set; }

        internal void Finish()
        {
            perform();
            isDone = true;
        }

        public Awaitable.Awaiter GetAwaiter() => Awaitable.FromAsyncOperation(this).GetAwaiter();
    }
}
