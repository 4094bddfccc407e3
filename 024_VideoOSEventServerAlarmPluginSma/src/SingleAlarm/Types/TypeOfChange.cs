namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Types
{

    /// <summary>
    /// Enum that represents the type of change last made to this component's state
    /// according to the server.
    /// </summary>
    public enum TypeOfChange
    {
        /// <summary>
        /// Deleted is zero, so a default TypeOfChange reads as Deleted.
        /// </summary>
        Deleted,
        AlarmLineUpdate,
        AlarmHistoryUpdate
    }
}
