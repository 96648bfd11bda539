/*
 * Wraps a cancellation token as a flag that reads true once cancellation is requested; a default
 * flag, or one made from a CTS with no source, is never raised.
 */
using System.Threading;

namespace FuseBox
{
    // Raised once its token is cancelled.
    public struct KillFlag
    {
        CancellationToken token;

        public static implicit operator KillFlag(CTS cts) => new KillFlag { token = cts.token };
        public static implicit operator CancellationToken(KillFlag flag) => flag.token;
        /// <summary>
        /// Lets a flag serve directly as a loop condition, as in while (!flag).
        /// </summary>
        public static implicit operator bool(KillFlag flag) => flag.token.IsCancellationRequested;
    }
}
