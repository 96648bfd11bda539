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

        // Runs a coroutine on the owner and completes when it ends, throws, or stops with its owner.
        public static async Awaitable StartCoroutineAsync(this MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            bool done = false;
            // Run signals the end even when the routine throws, because MoveNext logs the
            // exception and reports the routine as finished.
            owner.StartCoroutine(Run(routine, () => done = true));
            // Checks once a frame and also stops waiting when the owner is destroyed or
            // deactivated, since Unity then stops its coroutines and done would never be set.
            while (!done && owner != null && owner.gameObject.activeInHierarchy)
                await Awaitable.NextFrameAsync();
        }

        static System.Collections.IEnumerator Run(System.Collections.IEnumerator routine, Action onEnd)
        {
            while (MoveNext(routine))
                yield return routine.Current;
            onEnd();
        }

        static bool MoveNext(System.Collections.IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        // Waits in real (unscaled) time; returns early once the flag is raised.
        public static async Awaitable WaitForRealtimeSecondsAsync(float seconds, KillFlag flag)
        {
            // Realtime keeps counting while Time.timeScale is 0, so this wait also ends during a
            // pause.
            float until = Time.realtimeSinceStartup + seconds;
            while (!flag && Time.realtimeSinceStartup < until)
                await Awaitable.NextFrameAsync();
        }
    }
}
