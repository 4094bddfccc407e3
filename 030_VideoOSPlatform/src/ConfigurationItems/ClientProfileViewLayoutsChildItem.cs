using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ClientProfileViewLayoutsChildItem specific configuration item. Inherits from general ConfigurationItem class. Categories included are; ViewLayouts, General
    /// </summary>
    [ExcludeFromCodeCoverage] // Not annotated with "NoCoverageCommandLine" because it causes unit testing deadlocks.
    public class ClientProfileViewLayoutsChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Like the timeline child item, this one edits through its parent's wrapper.
        /// </summary>
        internal ClientProfileViewLayoutsChildItem(ServerId serverId, ConfigurationItem clientProfileViewLayoutsChildItem, ConfigurationApiItemWrapper parentWrapper) : base(serverId, clientProfileViewLayoutsChildItem, parentWrapper )
        {
        }

        /// <summary>
        /// Create a ClientProfileViewLayoutsChildItem item based on a path
        /// </summary>
        /// <param name="serverId">server id</param>
        /// <param name="path">path of ClientProfileViewLayoutsChildItem</param>
        public ClientProfileViewLayoutsChildItem(ServerId serverId, string path) : base(serverId, path)
        {}

        /// <summary>
        /// Create a ClientProfileViewLayoutsChildItem item based on a FQID
        /// </summary>
        /// <param name="fqid">FQID of ClientProfileViewLayoutsChildItem</param>
        public ClientProfileViewLayoutsChildItem(FQID fqid) : base(fqid)
        {}

        /// <summary>
        /// Gets or sets the 'Disabled view layouts' property
        /// Defines which view layouts are not visible to the client users.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Layouts")]
        public string DisabledViewLayouts
        {
            get { return Wrapper.GetPropertyValue("DisabledViewLayouts"); }
            set
            {
                // The whole list is stored as one string; whatever format it uses passes through
                // unchanged.
                Wrapper.SetPropertyValue("DisabledViewLayouts", value);
                // Flags the item as modified so the change is seen.
                Wrapper.IsDirty = true; 
            }
        }

    }
}
