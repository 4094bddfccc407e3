using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// Progress message recieved event arguments
    /// </summary>
    public class MessageRecievedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Holds one message; MessageRecievedListEventArgs carries a batch instead.
        /// </summary>
        private ServiceChannelRecievedMessage _recievedMessage;

        /// <summary>
        /// Create a new instance of the <see cref="MessageRecievedEventArgs"/> class
        /// </summary>
        /// <param name="recievedMessage"></param>
        public MessageRecievedEventArgs(ServiceChannelRecievedMessage recievedMessage)
        {
            // Stored as given, including null; handlers see the caller's instance directly.
            _recievedMessage = recievedMessage;
        }

        /// <summary>
        /// Gets recieved message
        /// </summary>
        public ServiceChannelRecievedMessage RecievedMessage
        {
            get { return _recievedMessage; }
        }
    }
}
