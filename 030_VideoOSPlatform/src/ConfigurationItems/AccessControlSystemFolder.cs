/*
 * Represents the folder that holds access control systems. It can be built from an item, a path or
 * an FQID, or by default from the path /AccessControlSystemFolder on the master site's server. The
 * AccessControlSystems getter wraps the wrapper's children of item type AccessControlSystem,
 * passing each one this folder's ServerId. RuleGroup is read as a property value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// AccessControlSystemFolder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AccessControlSystemFolder : IConfigurationItem
    {
        /// <summary>
        /// AccessControlSystemFolder
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="accessControlSystemFolder"></param>
        public AccessControlSystemFolder(ServerId serverId, ConfigurationItem accessControlSystemFolder)
            : base(serverId, accessControlSystemFolder)
        {
        }

        /// <summary>
        /// AccessControlSystemFolder
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public AccessControlSystemFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// AccessControlSystemFolder
        /// </summary>
        /// <param name="fqid"></param>
        public AccessControlSystemFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// AccessControlSystemFolder
        /// </summary>
        public AccessControlSystemFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, "/AccessControlSystemFolder")
        {
        }

        /// <summary>
        /// Access Control Systems
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<AccessControlSystem> AccessControlSystems
        {
            get
            {
                // Children() is called on every access of the property, and a new list of new
                // wrappers is built each time. Items of other types are skipped, and with none the
                // list is empty rather than null.
                ConfigurationItem[] children = Wrapper.Children();
                List<AccessControlSystem> list = new List<AccessControlSystem>();

                foreach (ConfigurationItem tmp in children)
                {
                    if (tmp.ItemType == "AccessControlSystem")
                    {
                        list.Add(new AccessControlSystem(ServerId, tmp));
                    }
                }

                return list;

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
                // Read from the wrapper on each access and not cached in this object.
                return Wrapper.GetPropertyValue("RuleGroup");
            }
        }
    }
}
