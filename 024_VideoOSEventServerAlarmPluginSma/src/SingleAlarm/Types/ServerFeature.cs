namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Types
{
    /// <summary>
    /// Server Features
    /// </summary>
    public enum ServerFeature
    {
        /// <summary>
        /// Values are implicit from zero, so reordering members changes every later member's value.
        /// </summary>
        AlarmLineSession,
        ActivitiesDrarivelMessage,
        AlarmUpdate,
        ReasonCodes,
        SaveMultipleAlarmUpdates,
        AlarmEdit,
        /// <summary>
        /// Changing Custom Private Data / Category
        /// </summary>
        AlarmDataSettings
    }
}
