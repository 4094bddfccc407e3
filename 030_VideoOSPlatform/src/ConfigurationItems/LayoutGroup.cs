using VideoOS.ConfigurationApi.ClientService;
using System;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An LayoutGroup is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LayoutGroup : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the LayoutGroup class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="layoutGroup">Wrapped configuration item</param>
        public LayoutGroup(ServerId serverId, ConfigurationItem layoutGroup) : base(serverId, layoutGroup) { }

        /// <summary>
        /// Creates an instance of the LayoutGroup class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public LayoutGroup(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Creates an instance of the LayoutGroup class
        /// </summary>
        /// <param name="fqid">The Full Qualified ID object defining this item</param>
        public LayoutGroup(FQID fqid) : base(fqid) { }

        #region Child Item Folders
        /// <summary>
        /// Returns the only child instance of type LayoutFolder. 
        /// Returns null if no LayoutFolder child exist.
        /// </summary>
        public LayoutFolder LayoutFolder
        {
            get
            {
                // Only the first "LayoutFolder" child is wrapped; null when there is none.
                foreach (ConfigurationItem subItem in Wrapper.Children())
                {
                    if (subItem.ItemType == "LayoutFolder")
                        return new LayoutFolder(ServerId, subItem);
                }
                return null;
            }
        }
        #endregion Child Item Folders
        #region Properties
        /// <summary>
        /// Returns or sets the inheritance property, Id, of type string. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Returns or sets the inheritance property, LastModified, of type DateTime. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                // Current-culture parse, with MinValue when the value is missing or unparsable.
                var val = Wrapper.GetPropertyValue("LastModified");
                DateTime res;
                if (DateTime.TryParse(val, out res))
                    return res;
                return DateTime.MinValue;
            }
        }
        #endregion Properties
    }
}
