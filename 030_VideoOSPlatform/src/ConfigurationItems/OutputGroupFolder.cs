using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The OutputGroupFolder configuration item class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class OutputGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputGroupFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="outputGroupFolder">The output group folder.</param>
        public OutputGroupFolder(ServerId serverId, ConfigurationItem outputGroupFolder) : base (serverId, outputGroupFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputGroupFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public OutputGroupFolder (ServerId serverId, string path) : base (serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputGroupFolder"/> class.
        /// </summary>
        /// <param name="fqid">The Full Qualified ID.</param>
        public OutputGroupFolder (FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputGroupFolder"/> class.
        /// </summary>
        public OutputGroupFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/OutputGroupFolder")
        {
        }

        /// <summary>
        /// Gets the output groups.
        /// </summary>
        /// <value>The output groups.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<OutputGroup> OutputGroups
        {
            get
            {
                // Children are fetched from the server on every read, so each access yields new
                // wrapper objects and reflects the current server state.
                ConfigurationItem[] items = Wrapper.Children();

                List<OutputGroup> filteredItems = new List<OutputGroup>();
                foreach (ConfigurationItem item in items)
                {
                    // Only children whose item type is exactly "OutputGroup" are kept; other child
                    // types are skipped and an empty folder gives an empty list, never null.
                    if (item.ItemType == "OutputGroup")
                    {
                        filteredItems.Add(new OutputGroup(ServerId, item));
                    }
                }
                return filteredItems;
            }
        }

        /// <summary>
        /// Adds the DeviceGroup.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="groupDescription">The group description.</param>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDeviceGroup(string groupName, string groupDescription)
        {
            try
            {
                // The first call returns a wrapper holding the method's input properties; the
                // second call on that wrapper runs it with the values set here.
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddDeviceGroup", null);
                // Properties must be set on the returned wrapper before the second ExecuteMethod,
                // or the server receives the defaults.
                wrapper.SetProperty("GroupName", groupName);
                wrapper.SetProperty("GroupDescription", groupDescription);
                return new ServerTask(wrapper.ExecuteMethod("AddDeviceGroup", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "OutputGroupFolder", "Unable to call method 'AddDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Adds the DeviceGroup.
        /// </summary>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDeviceGroupServerTask AddDeviceGroup()
        {
            try
            {
                // Returns a typed task whose input properties the caller fills in before running
                // it.
                return new AddDeviceGroupServerTask(Wrapper.ExecuteMethod("AddDeviceGroup", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "OutputGroupFolder", "Unable to call method 'AddDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the DeviceGroup.
        /// </summary>
        /// <param name="removeMembers">If true then the device group should also be removed.</param>
        /// <param name="itemSelection">The item selection.</param>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroup(bool removeMembers, string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemoveDeviceGroup", null);
                // Booleans are sent as "True" or "False", the form bool.ToString produces.
                wrapper.SetProperty("RemoveMembers", removeMembers.ToString());
                wrapper.SetProperty("ItemSelection", itemSelection);
                // Same two-step pattern as AddDeviceGroup: fetch inputs, set them, then execute.
                return new ServerTask(wrapper.ExecuteMethod("RemoveDeviceGroup", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "OutputGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the DeviceGroup.
        /// </summary>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDeviceGroupServerTask RemoveDeviceGroup()
        {
            try
            {
                // Returns a typed task whose input properties the caller fills in before running
                // it.
                return new RemoveDeviceGroupServerTask(Wrapper.ExecuteMethod("RemoveDeviceGroup", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "OutputGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes the DeviceGroup.
        /// </summary>
        /// <param name="itemSelection">The item selection.</param>
        /// <returns>Method callback to retrieve property values when task has been completed</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroup(string itemSelection)
        {
            try
            {
                // This overload leaves RemoveMembers at whatever value the server gives by
                // default.
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemoveDeviceGroup", null);
                wrapper.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(wrapper.ExecuteMethod("RemoveDeviceGroup", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "OutputGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + e.Message);
            }
            return null;
        }
    }
}
