using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// Error message recieved arguments
    /// </summary>
    public class ErrorRecievedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Error counterpart of MessageRecievedEventArgs; the property is still named
        /// RecievedMessage.
        /// </summary>
        private ServiceChannelErrorRecievedMessage _recievedErrorMessage;

        /// <summary>
        /// Create a new instance of the <see cref="ErrorRecievedEventArgs"/> class
        /// </summary>
        /// <param name="message"></param>
        public ErrorRecievedEventArgs(ServiceChannelErrorRecievedMessage message)
        {
            // Stored unchecked; a null message reaches handlers as null.
            _recievedErrorMessage = message;
        }

        /// <summary>
        /// Gets recieved message
        /// </summary>
        public ServiceChannelErrorRecievedMessage RecievedMessage
        {
            get { return _recievedErrorMessage; }
        }
    }
}
