namespace VideoOS.EventServer.Utils.AuditLog
{
    /// <summary>
    /// The explicit values are part of what is logged, so existing numbers must not be changed or
    /// reused.
    /// </summary>
    public enum AuditType
    {
        /// <summary>
        /// The management
        /// </summary>
        Management = 0,
        /// <summary>
        /// The access
        /// </summary>
        Access = 1,
        /// <summary>
        /// The alarm
        /// </summary>
        Alarm = 2
    };

    /// <summary>
    /// Names mirror the generated ueResourceType members, underscores included, but the numbering
    /// differs because that enum also has Logging and Alarm_cleanup.
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// The map
        /// </summary>
        Map = 0,
        /// <summary>
        /// The alarms
        /// </summary>
        Alarms = 1,
        /// <summary>
        /// The alarm time profile
        /// </summary>
        Alarm_time_profile = 2,
        /// <summary>
        /// The access control
        /// </summary>
        Access_control = 3,
        /// <summary>
        /// The event retention
        /// </summary>
        Event_retention = 4
    };
}
