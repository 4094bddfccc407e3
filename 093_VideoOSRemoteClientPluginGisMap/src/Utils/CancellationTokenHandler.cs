/*
 * Cancels a token source and replaces it with a fresh one, either for a field the caller passes by
 * reference or for the one shared static source.
 */
using System.Threading;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public static class CancellationTokenHandler
    {
        public static void CancelToken(ref CancellationTokenSource cancellationTokenSource)
        {
            cancellationTokenSource.Cancel();
            cancellationTokenSource.Dispose();
            cancellationTokenSource = new CancellationTokenSource();
        }

        public static void CancelToken()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();
        }

        private static CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Reads the current source, so a token taken before CancelToken stays canceled; read Token
        /// again afterwards.
        /// </summary>
        public static CancellationToken Token => _cancellationTokenSource.Token;
    }
}
