/*
 * Pairs a message receiver with the message filter it was registered with, so the two can be
 * stored together and read back later through read-only properties that the constructor alone
 * sets.
 */
using VideoOS.Platform.Messaging;
using VideoOS.Platform;

namespace VideoOS.Event.Server.DRARIVEL.Environment
{
    internal class RegistreredReceiver
    {
        MessageReceiver _messageReceiver = null;
        MessageFilter _messageFilter = null;


        internal RegistreredReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            _messageFilter = messageFilter;
            _messageReceiver = messageReceiver;
        }

        internal MessageReceiver MessageReceiver
        {
            get {return _messageReceiver;}
        }

        internal MessageFilter MessageFilter
        {
            get {return _messageFilter;}
        }
    }
}
