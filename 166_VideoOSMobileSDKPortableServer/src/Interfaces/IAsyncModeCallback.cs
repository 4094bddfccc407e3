using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Callback for async mode
    /// </summary>
    public interface IAsyncModeCallback
    {
        /// <summary>
        /// Wait for completion of request
        /// </summary>
        /// <param name="result">Async result</param>
        /// <param name="callback">Callback to call after completion</param>
        /// <param name="timeout">If using sync api, while synchronously waiting for completion, this is the timeout of operation</param>
        void ProcessIAsyncResult(IAsyncResult result, AsyncCallback callback, TimeSpan timeout);
    }
}
