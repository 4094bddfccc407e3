namespace VideoOS.Event.Server.Alarm.Data
{
    /// <summary>
    /// Describes when an alarm definition is enabled.
    /// </summary>
    public enum EnableRuleType
    {
        /// <summary>
        /// Unknown rule type.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Always enabled.
        /// </summary>
        Always = 1,
        /// <summary>
        /// Enabled by a time profile.
        /// </summary>
        TimeProfile = 2,
        /// <summary>
        /// Enabled by events.
        /// </summary>
        EventTriggered = 3
    }
}
