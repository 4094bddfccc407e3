/*
 * A disposable scope object whose disposal performs no work.
 */
using System;

namespace VideoOS.LogServer.Communication.Log
{
    internal class LegacyLogScope : IDisposable
    {
        /// <summary>
        /// Empty body, so repeated calls have no effect.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
