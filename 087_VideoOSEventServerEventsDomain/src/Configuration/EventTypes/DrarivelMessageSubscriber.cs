/*
 * Registers a receiver with the environment manager for one message id. Each matching message is
 * forwarded to the EventHandler property, with the message source as sender and the message
 * wrapped in MessageEventArgs. Registration happens in the constructor, so messages that arrive
 * before a handler is set are dropped. Dispose clears the handler before unregistering, so
 * messages that arrive meanwhile are ignored.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.Events.Domain.Configuration.EventTypes
{
    public class MessageEventArgs : EventArgs
    {
        public Message Message { get; set; }
    }

    public sealed class DrarivelMessageSubscriber : IDisposable
    {
        private readonly EnvironmentManager _environmentManager;
        private readonly object _messageReceiver;
        public EventHandler<MessageEventArgs> EventHandler { get; set; }

        public DrarivelMessageSubscriber(EnvironmentManager environmentManager, string messageId)
        {
            environmentManager.NullCheck(nameof(environmentManager));

            _environmentManager = environmentManager;
            _messageReceiver = _environmentManager.RegisterReceiver(OnDrarivelMessage, new MessageIdFilter(messageId));
        }

        public void Dispose()
        {
            EventHandler = null;
            if (_messageReceiver == null)
                return;
            _environmentManager.UnRegisterReceiver(_messageReceiver);
        }

        private object OnDrarivelMessage(Message message, FQID dest, FQID source)
        {
            EventHandler?.Invoke(source, new MessageEventArgs { Message = message });
            return null;
        }
    }
}
