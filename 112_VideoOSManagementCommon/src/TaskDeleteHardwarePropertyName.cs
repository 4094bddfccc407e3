namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskDeleteHardwareConfiguration"/>.
    /// </summary>
    public static class TaskDeleteHardwarePropertyName
    {
        /// <summary>
        /// Names are passed next to ids, so the task can report on hardware by name.
        /// </summary>
        public const string Target = "target";
        public const string HardwareId = "hardwareId";
        public const string HardwareName = "hardwareName";
        public const string RecordingServerId = "recordingServerId";
        public const string RecordingServerName = "recordingServerName";
    }
}
