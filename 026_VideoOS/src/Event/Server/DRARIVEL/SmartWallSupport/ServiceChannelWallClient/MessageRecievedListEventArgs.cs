using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Event fired when messages are received from the server.
    /// </summary>
    public class MessageRecievedListEventArgs : EventArgs
    {
        /// <summary>
        /// The list is stored by reference, so later changes by the sender are visible to handlers.
        /// </summary>
        public MessageRecievedListEventArgs(List<ServiceChannelRecievedMessage> recievedMessages)
        {
            RecievedMessages = recievedMessages;
        }
        public List<ServiceChannelRecievedMessage> RecievedMessages { get; }
    }
}
