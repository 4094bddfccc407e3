namespace VideoOS.Management.Server
{
    /// <summary>
    /// The rule configurations for which rule sources are generated (RuleSourceComponent hands their ids to
    /// query_rule_sources_by_ids). The rule configuration rows stand nowhere in the tree: this build's own values.
    /// </summary>
    internal enum RuleConfigId
    {
        WatchedDevicesReceiveRecordings = 1,
        WatchedDevicesDontReceiveRecordings = 2,
        WatchedDevicesAreManual = 3,
        WatchedDevicesAreContinuous = 4,
        WatchedDevicesAreActive = 5,
        WatchedDevicesArePassive = 6,
        PtzMotionMeasurementEvent = 7
    }
}
