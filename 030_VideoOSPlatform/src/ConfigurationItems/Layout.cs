using VideoOS.ConfigurationApi.ClientService;
using System;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An Layout is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Layout : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the Layout class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="layout">Wrapped configuration item</param>
        public Layout(ServerId serverId, ConfigurationItem layout) : base(serverId, layout) { }

        /// <summary>
        /// Creates an instance of the Layout class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public Layout(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Creates an instance of the Layout class
        /// </summary>
        /// <param name="fqid">The Full Qualified ID object defining this item</param>
        public Layout(FQID fqid) : base(fqid) { }

        #region Child Item Folders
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
                // Current-culture parse; MinValue stands for missing or unparsable.
                var val = Wrapper.GetPropertyValue("LastModified");
                DateTime res;
                if (DateTime.TryParse(val, out res))
                    return res;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, CreatedDate, of type DateTime. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                // Same fallback as LastModified.
                var val = Wrapper.GetPropertyValue("CreatedDate");
                DateTime res;
                if (DateTime.TryParse(val, out res))
                    return res;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns or sets the inheritance property, DefinitionXml, of type string. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DefinitionXml
        {
            // The layout definition is read-only here; it is set only when the layout is created
            // through AddLayout.
            get { return Wrapper.GetPropertyValue("DefinitionXml"); }
        }
        #endregion Properties
    }
}
