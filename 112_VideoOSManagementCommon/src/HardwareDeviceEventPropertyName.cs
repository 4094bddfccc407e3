namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the property names used by hardware device events.
    /// </summary>
    public static class HardwareDeviceEventPropertyName
    {
        /// <summary>
        /// The driver event id. For SDL driver based devies this portion was previously used to uniquely identify an event so it gets returned as a setting for now.
        /// Default is 0
        /// </summary>
        public const string DriverEventId = "DriverEventId";
        /// <summary>
        /// The event display name to show in the management client.
        /// </summary>
        public const string EventDisplayName = "EventDisplayName";
        /// <summary>
        /// Whether the event is currently in use. This is By default on applied to all events, regardless which device driver generates the event.
        /// Default is false
        /// </summary>
        public const string EventUsed = "EventUsed";
        /// <summary>
        /// The event index to place it second to the other events when rendering. If not supplied, it will be sorted alphabetically based on device driver generated name when retrieving the event type
        /// Default is -1
        /// </summary>
        public const string EventIndex = "EventIndex";
    }
}
