using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// Container for license information
    [ExcludeFromCodeCoverage]
    public class LicenseInformationFolder : IConfigurationItem
    {
        /// The corresponding ConfigurationItem must be provided by client
        public LicenseInformationFolder(ServerId serverId, ConfigurationItem licenseInformationFolder) : base(serverId, licenseInformationFolder)
        {}

        /// Required to make it load from the server
        public LicenseInformationFolder(ServerId serverId, String path) : base(serverId, path)
        {}

        /// Creating LicenseInformationFolder with a FQID
        public LicenseInformationFolder(FQID fqid) : base(fqid)
        {}

        /// Constructor, where path is hardcoded
        public LicenseInformationFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/LicenseInformationFolder")
        {}

        /// Property for all license items
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<LicenseInformation> LicenseInformations
        {
            get
            {
                // Re-queried on every access; the returned list is a fresh snapshot.
                ConfigurationItem[] childs = Wrapper.Children();
                List<LicenseInformation> collection = new List<LicenseInformation>();
                foreach (var item in childs)
                {
                    // Only children of type "LicenseInformation" are wrapped; other child types
                    // are left out.
                    if (item.ItemType == "LicenseInformation")
                        collection.Add(new LicenseInformation(ServerId, item));
                }
                return collection;
            }
        }
    }
}
