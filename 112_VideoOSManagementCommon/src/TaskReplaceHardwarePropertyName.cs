namespace VideoOS.Management.Common
{
    /// <summary>
    /// Defines the names of the basic replace hardware task properties which may be set
    /// by Client.TaskExecution.Properties.
    /// </summary>
    public static class TaskReplaceHardwarePropertyName
    {
        /// <summary>
        /// The name of the Task.Properties property that holds the target of the task,
        /// which must be set to TaskReplaceHardware.ReplaceHardwareDeviceTargetHardware.
        /// </summary>
        public const string Target = "target";

        /// <summary>
        /// The name of the Task.Properties property that holds the ID of the hardware device being replaced.
        /// </summary>
        public const string HardwareId = "hardwareId";

        /// <summary>
        /// The name of the Task.Properties property that holds the name of the hardware device being replaced.
        /// </summary>
        public const string HardwareName = "hardwareName";

        /// <summary>
        /// The name of the Task.Properties property that holds the ID of the Recording Server.
        /// </summary>
        public const string RecordingServerId = "recordingServerId";

        /// <summary>
        /// The name of the Task.Properties property that holds the name of the Recording Server.
        /// </summary>
        public const string RecordingServerName = "recordingServerName";

        /// <summary>
        /// The name of the Task.Properties property that holds the address for the new physical device.
        /// </summary>
        public const string HardwareAddress = "hardwareAddress";

        /// <summary>
        /// The name of the Task.Properties property that holds the port number for the new physical device.
        /// </summary>
        public const string Port = "port";

        /// <summary>
        /// The name of the Task.Properties property that holds whether to use an HTTPS connection for the new physical device.
        /// </summary>
        public const string UseHttps = "useHttps";

        /// <summary>
        /// The name of the Task.Properties property that specifies the specific port to use with an HTTPS connection for
        /// the new physical device.
        /// </summary>
        public const string HttpsPort = "httpsPort";

        /// <summary>
        /// The name of the Task.Properties property that holds the username to use as login credentials for the new physical device.
        /// </summary>
        public const string UserName = "userName";

        /// <summary>
        /// The name of the Task.Properties property that holds the password to use as login credentials for the new physical device.
        /// </summary>
        public const string Password = "password";

        /// <summary>
        /// The name of the Task.Properties property that holds the number of the driver
        /// that the Management Server will use to connect to the new hardware device.
        /// </summary>
        public const string DriverNumber = "driverNumber";

        /// <summary>
        /// The name of the Task.Properties property that holds custom driver configuration options.
        /// </summary>
        /// <remarks>
        /// Separate multiple options with a DriverInformationConstant.StringSeparator
        /// </remarks>
        public const string CustomDriverData = "customDriverData";

        /// <summary>
        /// The name of the Task.Properties property that specifies if you want to allow removing disabled devices.
        /// </summary>
        public const string AllowDeletingDisabledDevices = "allowDeletingDisabledDevices";

        /// <summary>
        /// These acting-user keys hold who started the replace task and from which address.
        /// </summary>
        public const string ActingUserSid = "actingUserSid";
        public const string ActingUserDomainAccountName = "actingUserDomainAccountName";
        public const string ActingUserLocationIPAddress = "actingUserLocationIPAddress";
    }
}
