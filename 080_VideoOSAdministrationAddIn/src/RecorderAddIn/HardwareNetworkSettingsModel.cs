/*
 * Holds a device's IP settings without allowing changes. The IP address and default gateway have
 * square brackets removed, so "[fe80::1]" becomes "fe80::1", while the subnet mask is stored
 * exactly as given.
 */
using VideoOS.Common.Integration.Command;

namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    internal class HardwareNetworkSettingsModel
    {
        public IPAddressType IPType { get; }
        public string IP { get; }
        public string SubnetMask { get; }
        public string DefaultGateway { get; }

        public HardwareNetworkSettingsModel(IPAddressType type,
            string ip,
            string subnetMask,
            string defaultGateway)
        {
            IPType = type;
            IP = NormalizeAddress(ip);
            SubnetMask = subnetMask;
            DefaultGateway = NormalizeAddress(defaultGateway);
        }

        private static string NormalizeAddress(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                // Null or empty input is returned unchanged.
                return ipAddress;
            }

            // Removes every bracket, wherever it appears in the string.
            return ipAddress.Replace("[", "").Replace("]", "");
        }
    }
}
