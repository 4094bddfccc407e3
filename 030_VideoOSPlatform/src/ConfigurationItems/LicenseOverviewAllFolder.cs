using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// Container for license overview, parent node of license overview items
    [ExcludeFromCodeCoverage]
    public class LicenseOverviewAllFolder : IConfigurationItem
    {
        /// The corresponding ConfigurationItem must be provided by client
        public LicenseOverviewAllFolder(ServerId serverId, ConfigurationItem licenseOverviewAllFolder) : base(serverId, licenseOverviewAllFolder)
        {}

        /// Required to make it load from the server
        public LicenseOverviewAllFolder(ServerId serverId, String path) : base(serverId, path)
        {}

        /// Creating LicenseOverviewAllFolder with a FQID
        public LicenseOverviewAllFolder(FQID fqid) : base(fqid)
        {}

        /// Property for all license overview child items
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<LicenseOverviewAllChildItem> LicenseOverviewAllChildItems
        {
            get
            {
                // A new list is built per access and is empty rather than null when no child
                // matches.
                ConfigurationItem[] childs = Wrapper.Children();
                List<LicenseOverviewAllChildItem> collection = new List<LicenseOverviewAllChildItem>();
                foreach (var item in childs)
                {
                    // The type filter is "LicenseOverviewAll"; children of any other type are
                    // dropped.
                    if (item.ItemType == "LicenseOverviewAll")
                        collection.Add(new LicenseOverviewAllChildItem(ServerId, item, Wrapper));
                }
                return collection;
            }
        }
    }
}
