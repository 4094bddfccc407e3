using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Arguments used in handling responses from a HardwareSetupInfo server.
    /// </summary>
    public class ResponseReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only.
        /// </summary>
        private ResponseBase _response;

        /// <summary>
        /// Initializes a new instance of the ResponseReceivedEventArgs class.
        /// </summary>
        /// <param name="response">The received HardwareSetupInfo response.</param>
        public ResponseReceivedEventArgs(ResponseBase response)
        {
            _response = response;
        }

        /// <summary>
        /// Gets the received HardwareSetupInfo response.
        /// </summary>
        public ResponseBase Response
        {
            get { return _response; }
        }
    }
}
