/*
 * Wraps a remote site's id, server addresses and version in an ISite. Name and Description always
 * return an empty string, and LastModified always returns DateTime.MinValue.
 */
using System;

using VideoOS.Management.VmoClient;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    internal class RemoteSite : ISite
    {
        public Guid Id { get; private set; }
        public string Name { get { return ""; } }
        public string Description { get { return ""; } }
        public DateTime LastModified { get { return DateTime.MinValue; } }
        public ReadOnlyAddressCollection Addresses { get; private set; }
        public ServerVersion SiteVersion { get; private set; }

        public RemoteSite(string id, ServerAddress[] addresses, ServerVersion siteVersion)
        {
            // new Guid throws FormatException if id is not a GUID string.
            Id = new Guid(id);
            ReadOnlyAddressCollection readOnlyAddressCollection = new ReadOnlyAddressCollection();
            foreach (var address in addresses)
            {
                // Each URL must parse as a Uri or the constructor throws. The address type is cast
                // to the VmoClient AddressType by its numeric value.
                readOnlyAddressCollection.Add(new ReadOnlyAddress(new Uri(address.URL), (VideoOS.Management.VmoClient.AddressType)address.Type));
            }
            Addresses = readOnlyAddressCollection;
            SiteVersion = siteVersion;
        }
    }
}
