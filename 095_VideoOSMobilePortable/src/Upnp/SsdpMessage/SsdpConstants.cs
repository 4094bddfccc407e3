/*
 * SSDP protocol values shared by the discovery and announcement code: multicast addresses and
 * port, header names, header value formats and well-known UPnP device type URNs.
 */
namespace VideoOS.Mobile.Portable.Upnp.SsdpMessage
{
    public class SsdpConstants
    {
        public const string UpnpMulticastAddress = "239.255.255.250";
        public const string UpnpMulticastAddressIPv6 = "[FF02::C]";
        public const ushort UpnpMulticastPort = 1900;
        public const string SsdpAll = "ssdp:all";
        /// <summary>
        /// The quotes are part of the string, as the MAN header value needs them.
        /// </summary>
        public const string SsdpDiscover = "\"ssdp:discover\"";
        public const string UpnpRootDevice = "upnp:rootdevice";
        public const string DeviceRootDevice = "device:rootdevice";
        /// <summary>
        /// Produces values such as "max-age=1800"; SsdpMessageAnnounce.CacheControl reads the
        /// number back by splitting on '='.
        /// </summary>
        public const string CacheControlFormat = "max-age={0}"; 
        /// <summary>
        /// Takes three arguments, e.g. an OS string, then a product name and version on each side
        /// of the fixed UpnP/1.0 token.
        /// </summary>
        public const string ServerFormat = "{0} UpnP/1.0 {1}/{2}";

        public static readonly string UpnpMulticastEndPoint = string.Format("{0}:{1}", UpnpMulticastAddress, UpnpMulticastPort);
        /// <summary>
        /// Evaluates to "[FF02::C]:1900"; the brackets keep the address's colons apart from the
        /// port separator.
        /// </summary>
        public static readonly string UpnpMulticastEndPointIPv6 = string.Format("{0}:{1}", UpnpMulticastAddressIPv6, UpnpMulticastPort);
        
        // ssdp header fields name 
        public const string Host = "HOST";
        public const string Nt = "NT";
        public const string Nts = "NTS";
        public const string Usn = "USN";
        public const string CacheControl = "CACHE-CONTROL";
        public const string Server = "SERVER";
        public const string Man = "MAN";
        public const string Mx = "MX";
        public const string St = "ST";
        public const string Location = "LOCATION";
        public const string Ext = "EXT"; 
        public const string Date = "DATE";
        public const string NtsAlive = "ssdp:alive"; 
        public const string NtsByeBye = "ssdp:byebye";

        // defines types
        public const string InternetGatewayDeviceUrn = "urn:schemas-upnp-org:device:InternetGatewayDevice:1";
        public const string BasicDevice = "urn:schemas-upnp-org:device:Basic:1";
        public const string InternetGatewayDevice = "InternetGatewayDevice";
        public const string UpnpDeviceSchema = "urn:schemas-upnp-org:device-1-0";
    }
}
