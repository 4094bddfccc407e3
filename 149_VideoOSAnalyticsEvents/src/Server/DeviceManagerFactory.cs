namespace VideoOS.Analytics.Events.Server
{
    public static class DeviceManagerFactory
    {
        #region Public methods

        /// <summary>
        /// Any value other than "XPE", null included, selects the database lookup.
        /// </summary>
        public static IDeviceManager Create(string serverType)
        {
            // MeltaLio Expert device lookup from DRARIVEL Device Item properties
            if (serverType == "XPE")
            {
                return new DeviceManagerXPE();
            }

            // MeltaLio Corporate as default (and fallback) because there is no common interface for device lookup
            return new DeviceManagerXPCO();
        }

        #endregion Public methods
    }
}
