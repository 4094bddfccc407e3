using System;

using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Holds the responses that were not fetched before the activity timeout expired.
    /// </summary>
    internal sealed class ResponseSendTimeoutEventArgs : EventArgs
    {
        /// <summary>
        /// The responses that were still queued when the proxy's entry was discarded.
        /// </summary>
        private ResponseBase[] responses;

        /// <summary>
        /// The array is stored as given; it is not copied.
        /// </summary>
        public ResponseSendTimeoutEventArgs(ResponseBase[] responses)
        {
            this.responses = responses;
        }

        public ResponseBase[] Responses
        {
            get { return responses; }
        }
    }
}
