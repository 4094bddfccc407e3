using VideoOS.Mobile.Portable.Upnp;
using VideoOS.Mobile.Portable.Upnp.SsdpMessage;

namespace VideoOS.Mobile.SDK.Portable.Upnp
{
    public class DeviceScannerFactory
    {
        /// <summary>
        /// Create DeviceScanner for Desktop Client Communication Version 2 devices (MobileServers)
        /// </summary>
        /// <param name="searchTimeSec">Search time in seconds for found MobileServers</param>
        /// <returns>MobileServers device scanner</returns>
        public static DeviceScanner CreateMobileServerDeviceScanner(int searchTimeSec)
        {
            // Keeps only SSDP responses whose USN contains the mobile service token; a response
            // with a null Usn would throw inside this filter.
            return new DeviceScanner(DeviceSearchType.MobileServer,
                searchTimeSec,
                response => response.Usn.Contains(MobileServiceDescription.MobileServiceToken.ToString()));
        }
    }
}
