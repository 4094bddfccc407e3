using System;
using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Basic interface for implementing asynchronous requests.
    /// </summary>
    internal interface IConnection
    {
        /// <summary>
        /// Call to start an async operation.
        /// </summary>
        /// <param name="tCommand">The command to perform.</param>
        /// <returns>AsyncResult</returns>
        IAsyncResult SendCommand(Command tCommand);

        /// <summary>
        /// Called when it is time to convert result to value to return by call.
        /// </summary>
        /// <param name="iResult">IAsyncResult to process.</param>
        /// <param name="timeout">How long operation has to go.</param>
        void ProcessResult(IAsyncResult iResult, TimeSpan timeout);
    }
}
