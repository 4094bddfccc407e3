using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Wraps one message type name: sends go out through the internal MessageCreated event, and
    /// only received messages with the same type name reach this object's subscribers.
    /// </summary>
    public class ServiceChannelInteraction
    {
        private string _messageTypeName;

        public string MessageTypeName
        {
            get { return _messageTypeName; }
        }

        /// <summary>
        /// Construct an object to be used for sending and recieving messages through the service channel.
        /// </summary>
        /// <param name="messageTypeName">
        /// The message type name used to select which recieved messages are passed on to this object's subscribers
        /// </param>
        public ServiceChannelInteraction(string messageTypeName)
        {
            _messageTypeName = messageTypeName;
        }

        /// <summary>
        /// Send a message through the service channel to the backend server.
        /// </summary>
        /// <param name="message">
        /// A collection of data that can be passed to the server in order to specify a message to send
        /// </param>
        public void SendMessage(Dictionary<string, string> message)
        {
            // When nothing is attached to MessageCreated, the message is dropped without error.
            if (MessageCreated != null)
            {
                MessageCreated(this, message);
            }
        }

        internal delegate void MessageCreatedEventHandler(object sender, Dictionary<string, string> data);
        internal event MessageCreatedEventHandler MessageCreated;

        /// <summary>
        /// Event receipt of messages sent through the service channel
        /// </summary>
        public delegate void ServiceChannelEventHandler(object sender, MessageRecievedEventArgs e);
        private event ServiceChannelEventHandler _serviceChannelMessageRecieved;

        /// <summary>
        /// Counts subscriptions so MessagesRecieved can return early when nobody listens; a remove
        /// with the count at zero is ignored.
        /// </summary>
        private int _eventRegistrations;
        public event ServiceChannelEventHandler ServiceChannelMessageRecieved
        {
            add
            {
                _eventRegistrations++;
                _serviceChannelMessageRecieved += value;
            }
            remove
            {
                // Removing a handler that was never added still lowers the count, so the count and
                // the real invocation list can drift apart.
                if (_eventRegistrations > 0)
                {
                    _serviceChannelMessageRecieved -= value;
                    _eventRegistrations--;
                }
            }
        }

        internal void MessagesRecieved(List<VideoOS.RemoteClient.Data.ServiceChannelData.ServiceChannelRecievedMessage> recievedMessages)
        {
            if (_eventRegistrations > 0)
            {
                foreach (VideoOS.RemoteClient.Data.ServiceChannelData.ServiceChannelRecievedMessage message in recievedMessages)
                {
                    // The type name match is exact and case-sensitive; a message with a null type
                    // name throws here.
                    if (message.MessageTypeName.Equals(_messageTypeName) && _serviceChannelMessageRecieved != null)
                    {
                        _serviceChannelMessageRecieved(this, new MessageRecievedEventArgs(message));
                    }
                }
            }
        }
    }
}
