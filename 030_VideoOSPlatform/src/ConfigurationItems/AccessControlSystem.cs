/*
 * Wraps one access control system configuration item and reads everything through the inherited
 * Wrapper. The unit folder is the first child whose item type is AccessControlUnitFolder. Id and
 * RuleGroup are read as named property values. Both GetInternalUnitPath overloads first ask the
 * wrapper to execute a method of that name, which returns an intermediate item. The overload that
 * takes an external id sets it on that item and executes again to get a task, while the other
 * overload returns the intermediate item wrapped as it is. Both log an ArgumentException and
 * return null instead of throwing it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Access Control System
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AccessControlSystem : IConfigurationItem
    {
        /// <summary>
        /// AccessControlSystem
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="accessControlSystem"></param>
        public AccessControlSystem(ServerId serverId, ConfigurationItem accessControlSystem)
            : base(serverId, accessControlSystem)
        {
        }

        /// <summary>
        /// AccessControlSystem
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public AccessControlSystem(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// AccessControlSystem
        /// </summary>
        /// <param name="fqid"></param>
        public AccessControlSystem(FQID fqid)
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
                // Children are scanned in the order the wrapper returns them, so only the first
                // match counts. With no such child the getter returns null, so callers must check
                // the result.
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


        /// <summary>
        /// Ask Control Station to find AccessControlUnit.
        /// 
        /// If it is not already in the configuration it will be added.
        /// </summary>
        /// <param name="externalId">External Id for unit</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask GetInternalUnitPath(string externalId)
        {
            try
            {
                // The first call only yields an item to work with. Its ExternalId must be set
                // before the same method is executed on it, and the result of that second call
                // becomes the ServerTask.
                var cti = Wrapper.ExecuteMethod("GetInternalUnitPath", null);
                cti.SetProperty("ExternalId", externalId);
                return new ServerTask(cti.ExecuteMethod("GetInternalUnitPath", null));
            }
            catch (ArgumentException x)
            {
                // Only ArgumentException is caught. Any other exception from the wrapper reaches
                // the caller, whereas this one turns into a log entry and a null result.
                EnvironmentManager.Instance.Log(false, "AccessControlSystem", "Unable to call method 'GetInternalUnitPath':" + x.Message);
            }
            return null;
        }

        /// <summary>
        /// Ask Control Station to find AccessControlUnit.
        /// 
        /// If it is not already in the configuration it will be added.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public GetInternalUnitPathServerTask GetInternalUnitPath()
        {
            try
            {
                // Unlike the overload above, no property is set and the method is not executed a
                // second time. The intermediate item is handed to GetInternalUnitPathServerTask as
                // it is.
                var cti = Wrapper.ExecuteMethod("GetInternalUnitPath", null);
                return new GetInternalUnitPathServerTask(cti);
            }
            catch (ArgumentException x)
            {
                EnvironmentManager.Instance.Log(false, "AccessControlSystem", "Unable to call method 'GetInternalUnitPath':" + x.Message);
            }
            return null;
        }

    }
}
