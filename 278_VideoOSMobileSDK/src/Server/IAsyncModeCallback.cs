using System;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// IAsyncModeCallback can be IMPLEMENTED to process the results of commands that are sent asynchronously.
    /// </summary>
    public interface IAsyncModeCallback
    {
        /// <summary>
        /// Process the result of an asynchronous command.
        /// </summary>
        /// <param name="result">Result to process.</param>
        /// <param name="callback">Callback on condition.</param>
        /// <param name="timeout">Timeout to use.</param>
        void ProcessIAsyncResult(IAsyncResult result, AsyncCallback callback, TimeSpan timeout);
    }
}
