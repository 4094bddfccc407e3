namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskAddHardwareConfiguration"/>.
    /// </summary>
    public static class TaskAddHardwarePropertyName
    {
        /// <summary>
        /// Target, credentials and driver number are passed as named parameters; DefinitionXml
        /// carries the remaining hardware definition.
        /// </summary>
        public const string Target = "target";
        public const string RecordingServerName = "recordingServerName";
        public const string Address = "address";
        public const string UserName = "userName";
        public const string Password = "password";
        public const string DriverNumber = "driverNumber";
        public const string DefinitionXml = "definitionXml";
    }
}
