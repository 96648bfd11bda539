// Stand-in for UnityEngine.Awaitable: awaitables completed by the frame loop, and its async method builders.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace UnityEngine
{
    [AsyncMethodBuilder(typeof(Awaitable.AwaitableAsyncMethodBuilder))]
    public class Awaitable
    {
        readonly object gate = new object();
        Action continuation;
        Exception error;
        internal Func<bool> ready;
        internal bool atEndOfFrame;
        internal CancellationToken token;

        public bool IsCompleted { get; private set; }

        internal void Complete(Exception exception)
        {
            Action next;
            lock (gate)
            {
                if (IsCompleted)
                {
                    return;
                }
                IsCompleted = true;
                error = exception;
                next = continuation;
                continuation = null;
            }
            if (next != null)
            {
                Engine.RunOnMainThread(next);
            }
        }

        void Continue(Action next)
        {
            lock (gate)
            {
                if (!IsCompleted)
                {
                    continuation += next;
                    return;
                }
            }
            next();
        }

        void Rethrow()
        {
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public Awaiter GetAwaiter() => new Awaiter(this);

        static Awaitable Wait(CancellationToken cancellationToken, Func<bool> ready, bool atEndOfFrame)
        {
            var awaitable = new Awaitable { ready = ready, atEndOfFrame = atEndOfFrame, token = cancellationToken };
            if (cancellationToken.IsCancellationRequested)
            {
                awaitable.Complete(new OperationCanceledException(cancellationToken));
            }
            else
            {
                Engine.waits.Add(awaitable);
            }
            return awaitable;
        }

        public static Awaitable NextFrameAsync(CancellationToken cancellationToken = default)
        {
            var frame = Time.frameCount;
            return Wait(cancellationToken, () => Time.frameCount > frame, false);
        }

        public static Awaitable EndOfFrameAsync(CancellationToken cancellationToken = default)
        {
            var (frame, inEndPhase) = (Time.frameCount, Engine.inEndPhase);
            return Wait(cancellationToken, () => Time.frameCount > frame || !inEndPhase, true);
        }

        public static Awaitable WaitForSecondsAsync(float seconds, CancellationToken cancellationToken = default)
        {
            var (frame, until) = (Time.frameCount, Time.time + seconds);
            return Wait(cancellationToken, () => Time.frameCount > frame && Time.time >= until, false);
        }

        /// <summary>
        /// Takes no cancellation token and only polls isDone; Unity's version also accepts a token.
        /// </summary>
        public static Awaitable FromAsyncOperation(AsyncOperation op) => Wait(default, () => op.isDone, false);

        public struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Awaitable awaitable;

            public Awaiter(Awaitable awaitable) => this.awaitable = awaitable;

            public bool IsCompleted => awaitable.IsCompleted;

            public void OnCompleted(Action continuation) => awaitable.Continue(continuation);

            public void UnsafeOnCompleted(Action continuation) => awaitable.Continue(continuation);

            public void GetResult() => awaitable.Rethrow();
        }

        public class AwaitableAsyncMethodBuilder
        {
            IAsyncStateMachine machine;

            public Awaitable Task { get; } = new Awaitable();

            public static AwaitableAsyncMethodBuilder Create() => new AwaitableAsyncMethodBuilder();

            public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

            public void SetStateMachine(IAsyncStateMachine stateMachine) => machine = stateMachine;

            public void SetResult() => Task.Complete(null);

            public void SetException(Exception exception) => Task.Complete(exception);

            public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
                where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
                awaiter.OnCompleted((machine ??= stateMachine).MoveNext);

            public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
                where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
                awaiter.UnsafeOnCompleted((machine ??= stateMachine).MoveNext);
        }

        public class AwaitableAsyncMethodBuilder<T>
        {
            IAsyncStateMachine machine;

            public Awaitable<T> Task { get; } = new Awaitable<T>();

            public static AwaitableAsyncMethodBuilder<T> Create() => new AwaitableAsyncMethodBuilder<T>();

            public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

            public void SetStateMachine(IAsyncStateMachine stateMachine) => machine = stateMachine;

            public void SetResult(T result) => Task.SetResult(result);

            public void SetException(Exception exception) => Task.core.Complete(exception);

            public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
                where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
                awaiter.OnCompleted((machine ??= stateMachine).MoveNext);

            public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
                where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
                awaiter.UnsafeOnCompleted((machine ??= stateMachine).MoveNext);
        }
    }

    [AsyncMethodBuilder(typeof(Awaitable.AwaitableAsyncMethodBuilder<>))]
    public class Awaitable<T>
    {
        internal readonly Awaitable core = new Awaitable();
        T result;

        public bool IsCompleted => core.IsCompleted;

        internal void SetResult(T value)
        {
            result = value;
            core.Complete(null);
        }

        public Awaiter GetAwaiter() => new Awaiter(this);

        public struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Awaitable<T> awaitable;

            public Awaiter(Awaitable<T> awaitable) => this.awaitable = awaitable;

            public bool IsCompleted => awaitable.IsCompleted;

            public void OnCompleted(Action continuation) => awaitable.core.GetAwaiter().OnCompleted(continuation);

            public void UnsafeOnCompleted(Action continuation) => awaitable.core.GetAwaiter().OnCompleted(continuation);

            public T GetResult()
            {
                awaitable.core.GetAwaiter().GetResult();
                return awaitable.result;
            }
        }
    }
}
