using System;
using System.Net.Sockets;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Upnp.WANIPConnectionService
{
    /// <summary>
    /// Validates mapping fields before they are sent to the device. Empty or null fields always
    /// pass, so only values that are present are checked.
    /// </summary>
    public class WANIPSanitizer
    {
        /// <summary>
        /// The wildcard remote host is allowed for additions. The delete check below accepts
        /// it as well.
        /// </summary>
        public const string ValidRemoteHost = "*";
        
        /// <summary>
        /// Sanitize return true if mapping is valid to sent into IGD device
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        /// <remarks>Not checking external port and remote host as these can be left to initial state</remarks>
        public bool TrySanitize(PortMapping mapping)
        {
            // Uri.CheckHostName accepts DNS names as well as IPv4 and IPv6 literals, so the
            // internal client is not restricted to an IP address.
            bool isSanitized = string.IsNullOrEmpty(mapping.NewInternalClient) || Uri.CheckHostName(mapping.NewInternalClient) != UriHostNameType.Unknown;
            isSanitized = isSanitized && (string.IsNullOrEmpty(mapping.NewRemoteHost) || mapping.NewRemoteHost.Equals(ValidRemoteHost) || Uri.CheckHostName(mapping.NewRemoteHost) != UriHostNameType.Unknown) &&
                          (string.IsNullOrEmpty(mapping.NewProtocol) ||
                           mapping.NewProtocol.Equals(ProtocolType.Tcp.ToString(), StringComparison.CurrentCultureIgnoreCase) ||
                           mapping.NewProtocol.Equals(ProtocolType.Udp.ToString(), StringComparison.CurrentCultureIgnoreCase));
                // A description passes only if something is left after sanitizing. One made only
                // of characters that CharactersSanitizer removes is rejected.
                if (isSanitized && !string.IsNullOrEmpty(mapping.NewPortMappingDescription))
                {
                    isSanitized = !string.IsNullOrEmpty(CharactersSanitizer.Sanitized(mapping.NewPortMappingDescription));
                }

                return isSanitized;
        }

        /// <summary>
        /// Sanitize return true if mapping is valid to sent into IGD device
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public bool TrySanitize(DeletePortMapping mapping)
        {
            return (string.IsNullOrEmpty(mapping.NewProtocol) ||
                    mapping.NewProtocol.Equals(ProtocolType.Tcp.ToString(), StringComparison.CurrentCultureIgnoreCase) ||
                    mapping.NewProtocol.Equals(ProtocolType.Udp.ToString(), StringComparison.CurrentCultureIgnoreCase)) &&
                   (string.IsNullOrEmpty(mapping.NewRemoteHost) || mapping.NewRemoteHost.Equals(ValidRemoteHost) || Uri.CheckHostName(mapping.NewRemoteHost) != UriHostNameType.Unknown);
        }
    }
}
