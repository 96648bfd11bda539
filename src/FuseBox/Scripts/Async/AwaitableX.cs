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

        // Waits in real (unscaled) time; returns early once the flag is raised.
        public static async Awaitable WaitForRealtimeSecondsAsync(float seconds, KillFlag flag)
        {
            float until = Time.realtimeSinceStartup + seconds;
            while (!flag && Time.realtimeSinceStartup < until)
                await Awaitable.NextFrameAsync();
        }
    }
}
