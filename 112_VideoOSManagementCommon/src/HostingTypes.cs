namespace VideoOS.Management.Common
{
    /// <summary>
    /// Class containing common types that different parts of the system need to agree on.
    /// </summary>
    public static class HostingTypes
    {
        /// <summary>
        /// Grouping code for axis one click camera connections
        /// </summary>
        public static string AxisOneClickCameraType
        {
            // Returns the same code as AxisTunnelServerType. Both groupings are looked up by this
            // one string.
            get
            {
                return "AVHS";
            }
        }

        /// <summary>
        /// Grouping code for Axis Tunnel Server type. Should be used when looking for Tunnel Servers on a Recording Server
        /// </summary>
        public static string AxisTunnelServerType
        {
            get
            {
                return "AVHS";
            }
        }
    }
}
