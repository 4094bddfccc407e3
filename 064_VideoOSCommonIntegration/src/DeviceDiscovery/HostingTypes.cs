namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Defines the hosting types for various devices that can be discovered and managed by the system.
    /// This class provides constants for different device hosting configurations, particularly focusing
    /// on Axis camera hosting scenarios.
    /// </summary>
    public static class HostingTypes
    {
        /// <summary>
        /// Represents the hosting type for Axis One-click camera devices.
        /// This type identifier is used to categorize and manage Axis cameras that are connected
        /// through the Axis One-click camera service.
        /// </summary>
        public static readonly string AxisOneClickCameraType = "AVHS";

        /// <summary>
        /// Represents the hosting type for Axis tunnel server devices.
        /// This type identifier is used to categorize and manage Axis cameras that are hosted
        /// through Axis tunnel server technology for remote connectivity.
        /// </summary>
        public static readonly string AxisTunnelServerType = "AVHS";
    }
}
