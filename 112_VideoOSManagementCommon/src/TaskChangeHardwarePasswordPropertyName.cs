namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskChangeHardwarePasswordConfiguration"/>.
    /// </summary>
    public static class TaskChangeHardwarePasswordPropertyName
    {
        /// <summary>
        /// Both the server id and the hardware id identify the device whose credentials change.
        /// </summary>
        public const string Target = "target";
        public const string RecordingServerId = "recordingServerId";
        public const string HardwareId = "hardwareId";
        public const string HardwareName = "hardwareName";
        public const string UserName = "userName";
        public const string Password = "password";
    }
}
