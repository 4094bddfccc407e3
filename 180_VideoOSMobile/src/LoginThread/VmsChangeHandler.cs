/*
 * Turns VMS messages with one message id into deferred event notifications. Initialize creates a
 * communication object and registers MessageReceiver through the supplied delegates, and the
 * receiver only raises a flag. Process, called later by the owner, clears the flag and invokes
 * every registered handler with this object as sender and null event args. Several messages
 * between two Process calls therefore produce a single notification.
 */
using System;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Mobile.LoginThread
{
    public class VmsChangeHandler<TCommunication> : IVmsChangeHandler
    {
        private object _changeReceiver;
        private bool _initialized;
        private bool _changeHappened;
        private TCommunication _communication;

        private readonly Func<TCommunication> _createCommunication;
        private readonly Func<TCommunication, MessageReceiver, string, object> _registerReceiver;
        private readonly Action<TCommunication, object> _unregisterReceiver;

        private readonly ItemManager<object, EventHandler> _eventHandlers = new ItemManager<object, EventHandler>();
        public IItemManagerAddRemove<object, EventHandler> EventHandlers => _eventHandlers;

        public string MessageId { get; private set; }

        public VmsChangeHandler(string messageId, Func<TCommunication> createCommunication, Func<TCommunication, MessageReceiver, string, object> registerReceiver, Action<TCommunication, object> unregisterReceiver)
        {
            MessageId = messageId;
            _createCommunication = createCommunication;
            _registerReceiver = registerReceiver;
            _unregisterReceiver = unregisterReceiver;
        }

        public void Initialize()
        {
            if (_initialized == false)
            {
                _communication = _createCommunication();
                // Only the first call registers, so repeated Initialize calls keep a single
                // receiver.
                _changeReceiver = _registerReceiver(_communication, MessageReceiver, MessageId);
            }
            _initialized = true;
        }

        public void Denitialize()
        {
            if (_initialized)
            {
                _unregisterReceiver(_communication, _changeReceiver);
            }
            _initialized = false;
        }

        private object MessageReceiver(Message message, FQID destination, FQID sender)
        {
            _changeHappened = true;
            return null;
        }

        public void Process()
        {
            if (_changeHappened)
            {
                // The flag is cleared before the handlers run, so a message that arrives while
                // they run is delivered on the next Process rather than lost.
                _changeHappened = false;
                _eventHandlers.IterateItems((obj, eventHandler) =>
                {
                    eventHandler(this, null);
                });
            }
        }
    }
}
