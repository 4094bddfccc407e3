using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// Progress message recieved event arguments
    /// </summary>
    public class MessageRecievedListEventArgs : System.EventArgs
    {
        /// <summary>
        /// The initial empty list is replaced by the constructor, so it never survives
        /// construction.
        /// </summary>
        private List<ServiceChannelRecievedMessage> _recievedMessages = new List<ServiceChannelRecievedMessage>();

        /// <summary>
        /// Create a new instance of the <see cref="MessageRecievedListEventArgs"/> class
        /// </summary>
        /// <param name="recievedMessages"></param>
        public MessageRecievedListEventArgs(List<ServiceChannelRecievedMessage> recievedMessages)
        {
            // The caller's list is kept, not copied; later changes by the caller show up in
            // RecievedMessages, and null leaves the property null.
            _recievedMessages = recievedMessages;
        }

        /// <summary>
        /// Gets recieved message
        /// </summary>
        public List<ServiceChannelRecievedMessage> RecievedMessages
        {
            get { return _recievedMessages; }
        }
    }
}
