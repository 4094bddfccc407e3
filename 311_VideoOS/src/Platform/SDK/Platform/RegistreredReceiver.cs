using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// One receiver registered with the SDK environment manager, with the filter it was registered with.
    /// </summary>
    internal class RegistreredReceiver
    {
        internal RegistreredReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            MessageReceiver = messageReceiver;
            MessageFilter = messageFilter;
        }

        internal MessageReceiver MessageReceiver { get; }

        internal MessageFilter MessageFilter { get; }

        /// <summary>
        /// Set by UnRegisterReceiver, so that a message already on its way is not delivered.
        /// </summary>
        internal bool Unregistered { get; set; }
    }
}
