namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
    /// <summary>
    /// The values are implicit and follow the declaration order, so new groups belong at the end.
    /// None is 0 and is treated as an invalid type.
    /// </summary>
    public enum EventGroupType
    {
        None,                   // invalid type
        NotSupported,           // Not supported
        DevicePredefined,       // Device predefined event
        DeviceConfigurable,     // Device user configurable event
        /// <summary>
        /// AccessControlEvent and AccessControlCategory are separate groups with separate values.
        /// </summary>
        AccessControlEvent,
        AccessControlCategory,
        AnalyticsEvent,         // Analytics event
        PluginEvent,            // Plugin event
        HardwarePredefined,     // Hardware predefined
        HardwareConfigurable,   // Hardware user configurable
        RecordingServers,       // Recording Server event
        PredefinedEvents,       // Management Server predefined event
        GenericEvents,          // Management Server generic event
        UserDefinedEvents,      // Management Server user defined event
        Other,
        SystemDashboardServer,  // System Dashboard Server event
        SystemDashboardCamera,  // System Dashboard Camera event
        SystemDashboardDisk,    // System Dashboard Disk event
        SystemDashboardStorage  // System Dashboard Storage event
    }
}
