using VideoOS.AccessControl;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl.Builders
{
    /// <summary>
    /// Turns access-control DRARIVEL data into configuration items. The method ids listed become methods
    /// callers can invoke on the item.
    /// </summary>
    internal interface IConfigurationItemBuilder
    {
        ConfigurationItem BuildAccessControlItem(
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath,
            DRARIVELServerGroup serverGroup,
            DRARIVELObject drarivelObject,
            string[] methodIds);

        /// <summary>
        /// Same as the other overload, but uses a given display name instead of one taken from a
        /// server group.
        /// </summary>
        ConfigurationItem BuildAccessControlItem(
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath,
            string itemName,
            DRARIVELObject drarivelObject,
            string[] methodIds);
    }
}
