namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Represents the type of device supporting discovery
    /// </summary>
    public static class HostingType
    {
        /// <summary>
        /// The value is the wire identifier for this hosting type, so it must not be altered.
        /// </summary>
        public static readonly string AxisOneClick = "AVHS";
    }
}
