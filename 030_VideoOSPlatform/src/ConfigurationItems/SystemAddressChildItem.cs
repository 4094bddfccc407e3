using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Name (server url ex: http://remoteserver:port/basepath) and IP address (e.g. http://192.168.1.1:port/basepath) of this management server
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SystemAddressChildItem : IConfigurationChildItem
    {
        internal SystemAddressChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem systemAddressChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, systemAddressChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Create a SystemAddressChildItem configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="path">Configuration item path</param>
        public SystemAddressChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a SystemAddressChildItem configuration item
        /// </summary>
        /// <param name="fqid">The fqid to where this instance should point.</param>
        public SystemAddressChildItem(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Name (server url ex: http://remoteserver:port/basepath) and IP address (e.g. http://192.168.1.1:port/basepath) of this management server
        /// </summary>        
        [SuppressMessage("Microsoft.Design", "CA1056: UriPropertiesShouldNotBeStrings")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Url
        {
            get
            {
                // Read-only; this wrapper has no setter for changing the address.
                return Wrapper.GetPropertyValue("Url");
            }
        }

        /// <summary>
        /// Get AddressType enumeration values
        /// </summary>
        public Dictionary<string, string> AddressTypeValues
        {
            get
            {
                return Wrapper.GetEnumValues("AddressType");
            }
        }

        /// <summary>
        /// Address type of the address. Example: A client connecting from the Internet will use the external address
        /// </summary>        
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string AddressType
        {
            get
            {
                return Wrapper.GetPropertyValue("AddressType");
            }
        }
    }
}
