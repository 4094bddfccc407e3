/*
 * Pairs a message receiver with the filter it was registered with, and carries a flag marking the
 * pairing as unregistered. The receiver and filter are fixed once constructed, while the flag can
 * be changed at any time.
 */
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// Class with information about an added receiver
    /// Internal class used by Manager
    /// </summary>
    internal class RegistreredReceiver
    {
        private MessageReceiver _messageReceiver;
        private MessageFilter _messageFilter;
        /// <summary>
        /// Starts false in the constructor and changes only through the Unregistered setter, which
        /// leaves the stored receiver and filter untouched.
        /// </summary>
        private bool _unregistered;

        internal RegistreredReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            _messageFilter = messageFilter;
            _messageReceiver = messageReceiver;
            _unregistered = false;
        }

        internal MessageReceiver MessageReceiver
        {
            get { return _messageReceiver; }
        }

        internal MessageFilter MessageFilter
        {
            get { return _messageFilter; }
        }

        public bool Unregistered
        {
            get { return _unregistered; }
            set { _unregistered = value; }
        }
    }
}
