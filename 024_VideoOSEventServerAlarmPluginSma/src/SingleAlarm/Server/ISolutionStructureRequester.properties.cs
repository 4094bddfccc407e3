namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Server
{
    /// <summary>
    /// Type that determines what properties are being retrieved / sent.
    /// </summary>
    public enum Properties
    {
        /// <summary>
        /// Values start at 1, so a default of zero matches no member.
        /// </summary>
        States = 1,
        Priorities = 2,
        /// <summary>
        /// Permitted users for new alarm creation.
        /// </summary>
        PermittedUsers = 3
    };
}
