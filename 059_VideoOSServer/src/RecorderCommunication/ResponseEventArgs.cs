using System;
using System.Diagnostics;

using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Contains arguments for the OnResponseReady Event
    /// </summary>
    internal sealed class ResponseEventArgs : EventArgs
    {
        /// <summary>
        /// This field is assigned only in the constructor and exposed read-only, so the response
        /// each handler sees stays the one given when the event was raised.
        /// </summary>
        private ResponseBase response;
        /// <summary>
        /// gets the response object that matches the event delegate ResponseEventArgs Event
        /// </summary>
        public ResponseBase Response
        {
            // DebuggerStepThrough makes the debugger step over this trivial getter.
            [DebuggerStepThrough]
            get { return response; }
        }

        /// <summary>
        /// Initializes a new instance of the ResponseEventArgs class
        /// </summary>
        /// <param name="response">The response</param>
        public ResponseEventArgs(ResponseBase response)
        {
            // Null is not rejected here, so handlers cannot assume Response is set.
            this.response = response;
        }
    }
}
