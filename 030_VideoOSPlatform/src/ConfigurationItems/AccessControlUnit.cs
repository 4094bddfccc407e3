/*
 * Wraps one access control unit configuration item, built from an item, a path or an FQID. It
 * reads Id and RuleGroup as named property values from the inherited Wrapper. A nested unit folder
 * is found among the unit's children in the same way AccessControlSystem finds its own.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Access Control Unit
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AccessControlUnit : IConfigurationItem
    {
        /// <summary>
        /// AccessControlUnit
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="accessControlUnit"></param>
        public AccessControlUnit(ServerId serverId, ConfigurationItem accessControlUnit)
            : base(serverId, accessControlUnit)
        {
        }

        /// <summary>
        /// AccessControlUnit
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public AccessControlUnit(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// AccessControlUnit
        /// </summary>
        /// <param name="fqid"></param>
        public AccessControlUnit(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Access Control Unit Folder
        /// </summary>
        public AccessControlUnitFolder AccessControlUnitFolder
        {
            get
            {
                // Only the first child whose ItemType is exactly AccessControlUnitFolder is
                // returned, and it carries this unit's ServerId. If there is none, the getter
                // returns null rather than throwing.
                foreach (ConfigurationItem tmp in Wrapper.Children())
                {
                    if (tmp.ItemType == "AccessControlUnitFolder")
                    {
                        return new AccessControlUnitFolder(ServerId, tmp);
                    }

                }
                return null;
            }
        }


        /// <summary>
        /// Id
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                // Returns whatever string the wrapper holds under the property name Id. It is read
                // on each access.
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Rule Group
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RuleGroup
        {
            get
            {
                return Wrapper.GetPropertyValue("RuleGroup");
            }
        }

    }
}
