// Stand-in for UnityEngine coroutines and yield instructions, and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        int yieldFrame;
        float resumeAt;
        bool yieldedInEndPhase;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endPhase)
        {
            if (done || waitingOn is WaitForEndOfFrame != endPhase)
            {
                return false;
            }
            if (endPhase)
            {
                return yieldFrame < Time.frameCount || !yieldedInEndPhase;
            }
            if (waitingOn is Coroutine inner)
            {
                return inner.done;
            }
            if (Time.frameCount <= yieldFrame)
            {
                return false;
            }
            switch (waitingOn)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeAt;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }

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
                yieldedInEndPhase = Engine.inEndPhase;
                if (waitingOn is WaitForSeconds wait)
                {
                    resumeAt = Time.time + wait.seconds;
                }
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;

        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action perform;
        internal int requestedFrame = Time.frameCount;

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        Action<AsyncOperation> handlers;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    handlers += value;
                }
            }
            remove => handlers -= value;
        }

        internal void Finish()
        {
            perform?.Invoke();
            progress = 1;
            isDone = true;
            handlers?.Invoke(this);
        }

        public Awaitable.Awaiter GetAwaiter() => Awaitable.FromAsyncOperation(this).GetAwaiter();
    }
}
