namespace VideoOS.Event.Server

{
    /// <summary>
    /// The type of event, when used as a parameter in the send event methods in the serverside ImageServer class.
    /// </summary>
    public enum AlarmStatusType
    {
        /// <summary>
        /// Ignore all alarms from a camera, X min.
        /// </summary>
        CameraSnooze = 1,
        /// <summary>
        /// Ignore all alarms from all cameras, this recorder, X min.
        /// </summary>
        ServerSnooze,
        /// <summary>
        /// Ignore all alarms from a camera, until re-activated by user.
        /// </summary>
        CameraDisable,
        /// <summary>
        /// Ignore all alarms from all cameras, this recorder, until re-activated by user.
        /// </summary>
        ServerDisable,
        /// <summary>
        /// Ignores alarms for the recorder connection; no duration or re-activation rule is stated
        /// here, unlike the four values above.
        /// </summary>
        ServerConnectionDisable,
        /// <summary>
        /// Enable Alarms
        /// </summary>
        AlarmEnable
    }
}
