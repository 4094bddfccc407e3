namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// A watcher of a message type, typically registered as a subscriber for SmartClientClient.MessageReceived events.
    /// Currently this base feature is available only for SmartClientClient.MessageReceived, not for the LightClient.
    /// If you don't register a subscriber/watcher, all messages will be delivered via the SmartClientClient.MessageReceived
    /// event as with the LightClient.
    /// </summary>
    public abstract class Watch
    {
        /// <summary>
        /// The name of the message type this watcher corresponds to.
        /// </summary>
        public string MessageTypeName
        {
            get;
            private set;
        }

        /// <summary>
        /// Watcher data.
        /// </summary>
        public WatchData Data
        {
            get;
            private set;
        }

        /// <summary>
        /// Type name and data are fixed at construction; the private setters keep them from being
        /// replaced later.
        /// </summary>
        protected Watch(string messageTypeName, WatchData data)
        {
            MessageTypeName = messageTypeName;
            Data = data;
        }
    }
}
