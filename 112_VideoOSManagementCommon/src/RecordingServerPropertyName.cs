namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="RecordingServerConfiguration"/>.
    /// </summary>
    public static class RecordingServerPropertyName
    {
        /// <summary>
        /// The "SynchronizationTime" property.
        /// </summary>
        /// <remarks>A <see cref="System.DateTime"/>.</remarks>
        public const string SynchronizationTime = "SynchronizationTime";
        
        /// <summary>
        /// The "HostName" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string HostName = "HostName";
        
        /// <summary>
        /// The "Enabled" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string Enabled = "Enabled";
        
        /// <summary>
        /// The "TimeZoneName" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string TimeZoneName = "TimeZoneName";
        
        /// <summary>
        /// The "MulticastSettings" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string MulticastSettings = "MulticastSettings";
        
        /// <summary>
        /// The "DevicePackInfo" property.
        /// </summary>
        /// <remarks>A <see cref="System.Xml.XmlDocument"/>.</remarks>
        public const string DevicePackInfo = "DevicePackInfo";
        
        /// <summary>
        /// The "X64" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string X64 = "X64";
        
        /// <summary>
        /// The "PrimaryFailoverGroup" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string PrimaryFailoverGroup = "PrimaryFailoverGroup";
        
        /// <summary>
        /// The "SecondaryFailoverGroup" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string SecondaryFailoverGroup = "SecondaryFailoverGroup";
        
        /// <summary>
        /// The "FailoverHostName" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string FailoverHostName = "FailoverHostName";
        
        /// <summary>
        /// The "FailoverPort" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string FailoverPort = "FailoverPort";
        
        /// <summary>
        /// The "FailoverId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string FailoverId = "FailoverId";
        
        /// <summary>
        /// The "ScanRanges" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string ScanRanges = "ScanRanges";
        
        /// <summary>
        /// The "ScanRangeWarning" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string ScanRangeWarning = "ScanRangeWarning";
        
        /// <summary>
        /// The "WebServerUri" property.
        /// </summary>
        /// <remarks>A <see cref="System.Xml.XmlDocument"/>.</remarks>
        public const string WebServerUri = "WebServerUri";
        
        /// <summary>
        /// The "ActiveWebServerUri" property.
        /// </summary>
        /// <remarks>A <see cref="System.Xml.XmlDocument"/>.</remarks>
        public const string ActiveWebServerUri = "ActiveWebServerUri";
        
        /// <summary>
        /// The "PortNumber" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string PortNumber = "PortNumber";
        
        /// <summary>
        /// The "WebServerUriConfiguration" property.
        /// </summary>
        /// <remarks>A <see cref="System.Xml.XmlDocument"/>.</remarks>
        public const string WebServerUriConfiguration = "WebServerUriConfiguration";
        
        /// <summary>
        /// The "PublicAccessEnabled" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string PublicAccessEnabled = "PublicAccessEnabled";
        
        /// <summary>
        /// The "PublicWebserverHostName" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string PublicWebserverHostName = "PublicWebserverHostName";
        
        /// <summary>
        /// The "PublicWebserverPort" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string PublicWebserverPort = "PublicWebserverPort";
        
        /// <summary>
        /// The "ShutdownOnStorageFailure" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string ShutdownOnStorageFailure = "ShutdownOnStorageFailure";
        
        /// <summary>
        /// The "MulticastServerAddress" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string MulticastServerAddress = "MulticastServerAddress";
    }
}
