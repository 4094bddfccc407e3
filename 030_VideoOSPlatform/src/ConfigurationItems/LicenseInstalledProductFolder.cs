using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// Container for license installed products, parent node of license installed product items
    [ExcludeFromCodeCoverage]
    public class LicenseInstalledProductFolder : IConfigurationItem
    {
        /// The corresponding ConfigurationItem must be provided by client
        public LicenseInstalledProductFolder(ServerId serverId, ConfigurationItem licenseInstalledProductFolder) : base(serverId, licenseInstalledProductFolder)
        {}

        /// Required to make it load from the server
        public LicenseInstalledProductFolder(ServerId serverId, String path) : base(serverId, path)
        {}

        /// Creating LicenseInstalledProductFolder with a FQID
        public LicenseInstalledProductFolder(FQID fqid) : base(fqid)
        {}

        /// Property for all license installed product child items
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<LicenseInstalledProductChildItem> LicenseInstalledProductChildItems
        {
            get
            {
                // Each access re-reads the children and builds a new list; it is empty, not null,
                // when nothing matches.
                ConfigurationItem[] childs = Wrapper.Children();
                List<LicenseInstalledProductChildItem> collection = new List<LicenseInstalledProductChildItem>();
                foreach (var item in childs)
                {
                    // The type matched is "LicenseInstalledProduct", without the "ChildItem"
                    // suffix of the class name.
                    if (item.ItemType == "LicenseInstalledProduct")
                        collection.Add(new LicenseInstalledProductChildItem(ServerId, item, Wrapper));
                }
                return collection;
            }
        }
    }
}
