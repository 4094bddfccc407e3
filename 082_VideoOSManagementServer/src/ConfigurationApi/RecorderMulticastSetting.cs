/*
 * Converts between a recorder's multicast settings XML and typed properties. The constructor
 * parses the XML once and copies seven keys into properties. SaveAsXml writes those properties
 * back into that same settings object and serializes it. Callers must construct from XML, change
 * properties, then call SaveAsXml.
 */
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// A C# class for reading/writing multicast settings of a recorder
    /// </summary>
    internal class RecorderMulticastSetting
    {
        public bool Enabled { get; set; }
        public string IPAddressStart { get; set; }
        public string IPAddressEnd { get; set; }

        public string PortRangeStart { get; set; }
        public string PortRangeEnd { get; set; }

        public string MTU { get; set; }
        public string TTL { get; set; }

        /// <summary>
        /// Kept after parsing so SaveAsXml writes into the same object that was loaded.
        /// </summary>
        private VideoOS.Common.Integration.Settings multicastSettings;
        internal RecorderMulticastSetting(string settingsXml)
        {
            multicastSettings = new VideoOS.Common.Integration.Settings(settingsXml);
            // bool.Parse throws if the key holds anything but a true/false string, so a bad value
            // fails the whole constructor.
            Enabled = bool.Parse(multicastSettings.Get("MulticastEnabled"));
            // Addresses, ports, MTU and TTL stay as raw strings and are not validated here.
            IPAddressStart = multicastSettings.Get("ClientIPRangeStart");
            IPAddressEnd = multicastSettings.Get("ClientIPRangeEnd");
            PortRangeStart = multicastSettings.Get("ClientPortRangeStart");
            PortRangeEnd = multicastSettings.Get("ClientPortRangeEnd");
            MTU = multicastSettings.Get("MTU");
            TTL = multicastSettings.Get("TTL");

        }

        internal string SaveAsXml()
        {
            // bool.ToString gives "True" or "False", which bool.Parse accepts again on the next
            // load.
            multicastSettings.Set("MulticastEnabled", Enabled.ToString());
            multicastSettings.Set("ClientIPRangeStart", IPAddressStart);
            multicastSettings.Set("ClientIPRangeEnd", IPAddressEnd);
            multicastSettings.Set("ClientPortRangeStart", PortRangeStart);
            multicastSettings.Set("ClientPortRangeEnd", PortRangeEnd);
            multicastSettings.Set("MTU", MTU);
            multicastSettings.Set("TTL", TTL);
            return multicastSettings.SaveAsXml();

        }

    }
}
