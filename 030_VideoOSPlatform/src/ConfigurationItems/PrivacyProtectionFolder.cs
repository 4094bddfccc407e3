using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The PrivacyProtectionFolder configuration item class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PrivacyProtectionFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyProtectionFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="privacyProtectionFolder">The privacy protection folder.</param>
        public PrivacyProtectionFolder(ServerId serverId, ConfigurationItem privacyProtectionFolder) : base(serverId, privacyProtectionFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyProtectionFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public PrivacyProtectionFolder (ServerId serverId, string path) : base (serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyProtectionFolder"/> class.
        /// </summary>
        /// <param name="fqid">The Full Qualified ID.</param>
        public PrivacyProtectionFolder (FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Gets the privacy protections.
        /// </summary>
        /// <value>The privacy protections.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<PrivacyProtection> PrivacyProtections
        {
            get
            {
                // Read fresh from the server on each access.
                ConfigurationItem[] items = Wrapper.Children();

                List<PrivacyProtection> filteredItems = new List<PrivacyProtection>();
                foreach (ConfigurationItem item in items)
                {
                    // Only "PrivacyProtection" children are returned; an empty folder gives an
                    // empty list.
                    if (item.ItemType == "PrivacyProtection")
                    {
                        filteredItems.Add(new PrivacyProtection(ServerId, item));
                    }
                }
                return filteredItems;
            }
        }
    }
}
