using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The PrivacyMaskFolder configuration item class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PrivacyMaskFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyMaskFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="privacyMaskFolder">The privacy mask folder.</param>
        public PrivacyMaskFolder(ServerId serverId, ConfigurationItem privacyMaskFolder) : base (serverId, privacyMaskFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyMaskFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public PrivacyMaskFolder (ServerId serverId, string path) : base (serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyMaskFolder"/> class.
        /// </summary>
        /// <param name="fqid">The Full Qualified ID.</param>
        public PrivacyMaskFolder (FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Gets the privacy masks.
        /// </summary>
        /// <value>The privacy masks.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<PrivacyMask> PrivacyMasks
        {
            get
            {
                // Read fresh from the server on each access.
                ConfigurationItem[] items = Wrapper.Children();

                List<PrivacyMask> filteredItems = new List<PrivacyMask>();
                foreach (ConfigurationItem item in items)
                {
                    // Only "PrivacyMask" children are returned; an empty folder gives an empty
                    // list.
                    if (item.ItemType == "PrivacyMask")
                    {
                        filteredItems.Add(new PrivacyMask(ServerId, item));
                    }
                }
                return filteredItems;
            }
        }
    }
}
