using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// Container for license details, parent of license detail items
    [ExcludeFromCodeCoverage]
    public class LicenseDetailFolder : IConfigurationItem
    {
        /// The corresponding ConfigurationItem must be provided by client
        public LicenseDetailFolder(ServerId serverId, ConfigurationItem licenseDetailFolder) : base(serverId, licenseDetailFolder)
        {}

        /// Required to make it load from the server
        public LicenseDetailFolder(ServerId serverId, String path) : base(serverId, path)
        {}

        /// Creating LicenseDetailFolder with a FQID
        public LicenseDetailFolder(FQID fqid) : base(fqid)
        {}

        /// Property for all licence detail child items
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<LicenseDetailChildItem> LicenseDetailChildItems
        {
            get
            {
                // Children are read again on each access, and a new list is built each time, so
                // adding to the returned collection does not change the server.
                ConfigurationItem[] childs = Wrapper.Children();
                List<LicenseDetailChildItem> collection = new List<LicenseDetailChildItem>();
                foreach (var item in childs)
                {
                    // Only children whose ItemType is exactly "LicenseDetail" are kept; any other
                    // child type under this folder is skipped silently.
                    if (item.ItemType == "LicenseDetail")
                        collection.Add(new LicenseDetailChildItem(ServerId, item, Wrapper));
                }
                // An empty list, not null, is returned when no child matches.
                return collection;
            }
        }
    }
}
