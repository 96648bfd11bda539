using System;
using UnityEngine;

namespace FuseBox
{
    public static class AwaitableX
    {
        // Runs an awaitable to its end without awaiting it; its failure is logged, its cancellation ignored.
        public static async void Forget(this Awaitable awaitable)
        {
            try
            {
                await awaitable;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Runs a coroutine on the owner and completes when it ends.
        public static async Awaitable StartCoroutineAsync(this MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            bool done = false;
            owner.StartCoroutine(Run(routine, () => done = true));
            while (!done)
                await Awaitable.NextFrameAsync();
        }

        static System.Collections.IEnumerator Run(System.Collections.IEnumerator routine, Action onEnd)
        {
            yield return routine;
            onEnd();
        }

        // Waits in real (unscaled) time; returns early once the flag is raised.
        public static async Awaitable WaitForRealtimeSecondsAsync(float seconds, KillFlag flag)
        {
            float until = Time.realtimeSinceStartup + seconds;
            while (!flag && Time.realtimeSinceStartup < until)
                await Awaitable.NextFrameAsync();
        }
    }
}
