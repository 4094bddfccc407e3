/*
 * Wraps a folder of access control units and exposes its children of item type AccessControlUnit
 * as a collection. It is reached through the AccessControlUnitFolder getters of systems and units.
 * Those getters pass their own ServerId down, so every unit built here shares it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Access Control Unit Folder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AccessControlUnitFolder : IConfigurationItem
    {
        /// <summary>
        /// AccessControlUnitFolder
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="accessControlUnitFolder"></param>
        public AccessControlUnitFolder(ServerId serverId, ConfigurationItem accessControlUnitFolder)
            : base(serverId, accessControlUnitFolder)
        {
        }

        /// <summary>
        /// AccessControlUnitFolder
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public AccessControlUnitFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// AccessControlUnitFolder
        /// </summary>
        /// <param name="fqid"></param>
        public AccessControlUnitFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Access Control Units
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<AccessControlUnit> AccessControlUnits
        {
            get
            {
                // Each read calls Children() once and builds a new list. Children of any other
                // ItemType are left out, and an empty folder yields an empty list.
                ConfigurationItem[] children = Wrapper.Children();
                List<AccessControlUnit> list = new List<AccessControlUnit>();

                foreach (ConfigurationItem tmp in children)
                {
                    if (tmp.ItemType == "AccessControlUnit")
                    {
                        list.Add(new AccessControlUnit(ServerId, tmp));
                    }
                }
                return list;
            }
        }
    }
}
