namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// A watcher for the "DeviceChanged" messageTypeName (types are defined in the Interaction Specification).
    /// A watcher is a subscriber for SmartClientClient.MessageReceived events, delivered only when a message
    /// matches the watcher settings. Currently this base feature is available only for SmartClientClient.MessageReceived,
    /// not for the LightClient.
    /// If you don't register a subscriber/watcher, all messages will be delivered via the SmartClientClient.MessageReceived
    /// event as with the LightClient.
    /// </summary>
    public class WatchDeviceChanged : Watch
    {
        /// <summary>
        /// The same type name is given to the watcher and its data, keeping both MessageTypeName
        /// properties equal.
        /// </summary>
        public WatchDeviceChanged()
            : base("DeviceChanged", new WatchDataDeviceChanged("DeviceChanged"))
        {
        }

        /// <summary>
        /// Hides the base property with the typed data; the cast cannot fail because the
        /// constructor always passes a WatchDataDeviceChanged.
        /// </summary>
        public new WatchDataDeviceChanged Data
        {
            get
            {
                return (WatchDataDeviceChanged)base.Data;
            }
        }
    }
}
