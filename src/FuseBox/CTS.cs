using System.Threading;
using UnityEngine;

namespace FuseBox
{
    // A cancellation source kept in a field: Cancel is safe before any source was made.
    public struct CTS
    {
        static readonly CancellationTokenSource app = new();
        CancellationTokenSource source;

        /// <summary>
        /// The shared source is cancelled on Application.quitting, which also cancels every source
        /// linked to it by SrcApp.
        /// </summary>
        static CTS() => Application.quitting += app.Cancel;

        /// <summary>
        /// A default CTS has no source and gives CancellationToken.None, which is never cancelled.
        /// </summary>
        public CancellationToken token => source?.Token ?? CancellationToken.None;

        public static CancellationToken Src(out CTS cts)
        {
            cts = new CTS { source = new CancellationTokenSource() };
            return cts.token;
        }

        // Also cancelled when the application quits.
        public static CancellationToken SrcApp(out CTS cts)
        {
            cts = new CTS { source = CancellationTokenSource.CreateLinkedTokenSource(app.Token) };
            return cts.token;
        }

        public void Cancel() => source?.Cancel();
    }
}
