using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an LicenseFeatureChildItem configuration item in the system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LicenseFeatureChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Cached after the first read; later reads return this same dictionary even if the server
        /// value changes meanwhile.
        /// </summary>
        private Dictionary<string, string> _Parameters = null;

        /// <summary>
        /// Creates proxy object LicenseFeatureChildItem.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="licenseFeatureChildItem">The contents of the item.</param>
        /// <param name="parentWrapper">The wrapper of the parent item.</param>
        internal LicenseFeatureChildItem(ServerId serverId, ConfigurationItem licenseFeatureChildItem, Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base(serverId, licenseFeatureChildItem, parentWrapper)
        {}

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="ServerId"/> with its configuration item path.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="path">The path of the item to be found.</param>
        public LicenseFeatureChildItem(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="FQID"/> containing server and the path of this item.
        /// </summary>
        /// <param name="fqid">A full item path. Containing Server, FolderType and the path to the item.</param>
        public LicenseFeatureChildItem(FQID fqid) : base(fqid)
        { }

        #region Properties
        /// <summary>
        /// Parameters of the license feature
        /// [RO]
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get
            {
                if (_Parameters == null)
                {
                    // The property is marked read-only, and no write-back is attached here, so
                    // edits to the dictionary stay local.
                    _Parameters = Wrapper.GetPropertyDictionaryString("Parameters");
                }
                return _Parameters;
            }
        }
        #endregion
    }
}
