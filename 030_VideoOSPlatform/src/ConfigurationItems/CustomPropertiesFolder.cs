using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// CustomPropertiesFolder specific configuration item.
    /// Inherits from general ConfigurationItem class.
    /// Categories included are General.
    /// </summary>
    [ExcludeFromCodeCoverage] // Not annotated with "NoCoverageCommandLine" because it causes unit testing deadlocks.
    public class CustomPropertiesFolder : IConfigurationItem
    {
        /// <summary>
        /// Create a CustomPropertiesFolder item based on sub Item info.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="customPropertiesFolder">sub Item including necessary Type and Configuration apiaccess info</param>
        public CustomPropertiesFolder(ServerId serverId, ConfigurationItem customPropertiesFolder)
          : base(serverId, customPropertiesFolder)
        {
        }

        /// <summary>
        /// Create a CustomPropertiesFolder item based on a path
        /// </summary>
        /// <param name="serverId">server id</param>
        /// <param name="path">path of CustomPropertiesFolder</param>
        public CustomPropertiesFolder(ServerId serverId, string path)
          : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a CustomPropertiesFolder item based on a FQID
        /// </summary>
        /// <param name="fqid">FQID of CustomPropertiesFolder</param>
        public CustomPropertiesFolder(FQID fqid)
          : base(fqid)
        {
        }

        /// <summary>
        /// Custom properties
        /// </summary>
        public CustomProperties CustomProperties
        {
            get
            {
                // The children are scanned on every access, with no caching.
                ConfigurationItem[] subItems = Wrapper.Children();
                foreach (ConfigurationItem subItem in subItems)
                {
                    if (subItem.ItemType == "CustomProperties")
                    {
                        // Only the first child of this type is returned; any later ones are
                        // ignored.
                        return new CustomProperties(ServerId, subItem);
                    }
                }
                // Callers must handle null when the folder has no CustomProperties child.
                return null;
            }
        }
    }
}
