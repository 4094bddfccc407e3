/*
 * Pairs a platform message receiver with a message filter; both are set once in the constructor
 * and only exposed through read-only properties.
 */
namespace VideoOS.Administration.AddIn
{
    internal class RegistreredReceiver
    {
        private VideoOS.Platform.MessageReceiver _messageReceiver;
        private VideoOS.Platform.Messaging.MessageFilter _messageFilter;

        /// <summary>
        /// Stores both arguments as given, with no null check, so either property can return null.
        /// </summary>
        internal RegistreredReceiver(VideoOS.Platform.MessageReceiver messageReceiver, VideoOS.Platform.Messaging.MessageFilter messageFilter)
        {
            _messageFilter = messageFilter;
            _messageReceiver = messageReceiver;
        }

        internal VideoOS.Platform.MessageReceiver MessageReceiver { get { return _messageReceiver; } }
        internal VideoOS.Platform.Messaging.MessageFilter MessageFilter { get { return _messageFilter; } }
    }
}
