namespace VideoOS.Management.Common
{
    /// <summary>
    /// Defines the names of various properties that may be provided via Functions
    /// for replacing hardware devices (see Functions function type). Use these constants
    /// to specify the properties using the Function.Value parameter.
    /// </summary>
    public static class FunctionReplaceHardwarePropertyName
    {
        /// <summary>
        /// The name of the Function.Value property that holds the address of the new piece of hardware.
        /// </summary>
        public const string Address = "Address";

        /// <summary>
        /// The name of the Function.Value property that holds the port the new piece of hardware.
        /// </summary>
        public const string Port = "Port";

        /// <summary>
        /// The name of the Function.Value property that holds a value indicating if
        /// the new piece of hardware should be contacted through a secure HTTPS connection.
        /// </summary>
        public const string UseHttps = "UseHttps";

        /// <summary>
        /// The name of the Function.Value property that holds the port to use for an HTTPS connection.
        /// </summary>
        public const string HttpsPort = "HttpsPort";

        /// <summary>
        /// The name of the Function.Value property that holds the username to use for credentials
        /// during a new connection to the piece of hardware.
        /// </summary>
        public const string UserName = "UserName";

        /// <summary>
        /// The name of the Function.Value property that holds the password to use for credentials
        /// during a new connection to the piece of hardware.
        /// </summary>
        public const string Password = "Password";

        /// <summary>
        /// The name of the Function.Value property that holds the number of the driver
        /// used to communicate with the new hardware.  The number of the driver is determined
        /// when the driver is registered with the recording server
        /// (See <see cref="VideoOS.Management.Common.Tasks.ReplaceHardwareTaskDriver"/>)
        /// </summary>
        public const string Driver = "Driver";

        /// <summary>
        /// An appended string property that holds the XML that represents the driver-specific
        /// configuration properties for the new piece of hardware.  Separate entries in the
        /// value string will be delineated with a "||"
        /// </summary>
        public const string CustomDriverData = "CustomDriverData";
        
        /// <summary>
        /// The name of the Function.Value property that specifies if disabled devices should be removed from the hardware.
        /// /// </summary>
        public const string AllowDeletingDisabledDevices = "AllowDeletingDisabledDevices";
    }
}
