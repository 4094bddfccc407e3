namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskUpdateHardwareConfiguration"/>.
    /// </summary>
    public static class TaskUpdateHardwarePropertyName
    {
        /// <summary>
        /// SessionDataId links the update to previously stored session data.
        /// </summary>
        public const string Target = "target";
        public const string HardwareId = "hardwareId";
        public const string HardwareName = "hardwareName";
        public const string RecordingServerId = "recordingServerId";
        public const string RecordingServerName = "recordingServerName";
        public const string SessionDataId = "sessionDataId";
    }
}
