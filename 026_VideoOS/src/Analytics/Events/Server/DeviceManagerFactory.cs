namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// Provides functionality for creating instances of devices managers
    /// </summary>
    public static class DeviceManagerFactory
    {
        /// <summary>
        /// Creates a new device manager
        /// </summary>
        /// <param name="serverType">XPE or XPCO</param>
        /// <returns></returns>
        public static IDeviceManager Create(string serverType)
        {
            // The match is exact and case-sensitive. Any value other than "XPE", including null,
            // selects XPCO.
            if (serverType == "XPE")
                return new DeviceManagerXPE();
            else
                return new DeviceManagerXPCO();
        }
    }
}
