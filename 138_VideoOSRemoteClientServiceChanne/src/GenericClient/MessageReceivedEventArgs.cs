using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Provides data for the MessageReceived event of a SmartClientClient.  
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs() { }    

        /// <summary>
        /// The list is stored as given, so the receiver shares it with the caller.
        /// </summary>
        public MessageReceivedEventArgs(List<Message> messageList)
        {
            MessageList = messageList;
        }

        /// <summary>
        /// Messages received from Message Check process.  
        /// </summary>
        public List<Message> MessageList { get; set; } 
    }
}
