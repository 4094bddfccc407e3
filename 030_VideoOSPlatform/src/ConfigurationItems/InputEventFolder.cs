using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An InputEventFolder is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InputEventFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the InputEventFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="inputEventFolder">Wrapped configuration item</param>
        public InputEventFolder(ServerId serverId, ConfigurationItem inputEventFolder) : base(serverId, inputEventFolder) { }

        /// <summary>
        /// Creates an instance of the InputEventFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public InputEventFolder(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Creates an instance of the InputEventFolder class
        /// </summary>
        /// <param name="fqid">The Full Qualified ID object defining this item</param>
        public InputEventFolder(FQID fqid) : base(fqid) { }

        #region Child Item Lists
        /// <summary>
        /// Gets all instances of type InputEvent as a list.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<InputEvent> InputEvents
        {
            get
            {
                // Only children whose ItemType is exactly "InputEvent" are kept; other child types
                // are skipped.
                ConfigurationItem[] subItems = Wrapper.Children();
                List<InputEvent> list = new List<InputEvent>();
                foreach (ConfigurationItem subItem in subItems)
                {
                    if (subItem.ItemType == "InputEvent")
                        list.Add(new InputEvent(ServerId, subItem));
                }
                // A new list is built on each read, so changes to it do not reach the server, and
                // an item with no matches gives an empty list, not null.
                return list;
            }
        }
        #endregion Child Item Lists

        #region Method Invoke

        /// <summary>
        /// Execute the method 'AddDeviceGroupMember'.
        /// </summary>
        /// <param name="itemSelection">Key to retrieve values from the invoke method.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDeviceGroupMember(string itemSelection)
        {
            try
            {
                // The first call gets the parameter item and the second runs the method; the
                // selection has to be set in between.
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod(
                    "AddDeviceGroupMember",
                    null);
                // The selection string is passed on as is, with no client-side check.
                parameters.SetProperty("ItemSelection", itemSelection);
                ConfigurationApiItemWrapper response = parameters.ExecuteMethod("AddDeviceGroupMember", null);
                return new ServerTask(response);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                    false,
                    "InputEventFolder",
                    "Unable to call method 'AddDeviceGroupMember':" + ex.Message);
            }
            // Null is returned only after an ArgumentException has been logged.
            return null;
        }

        /// <summary>
        /// Execute the method 'AddDeviceGroupMember' that uses AddDeviceGroupMemberServerTask
        /// to keep the AddDeviceGroupMemberServerTask as a reference.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDeviceGroupMemberServerTask AddDeviceGroupMember()
        {
            try
            {
                // Returns a task with unset parameters for the caller to fill in and execute.
                return new AddDeviceGroupMemberServerTask(Wrapper.ExecuteMethod(
                "AddDeviceGroupMember",
                null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                        false,
                        "InputEventFolder",
                        "Unable to call method 'AddDeviceGroupMember':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Execute the method 'RemoveDeviceGroupMember'.
        /// </summary>
        /// <param name="itemSelection">Key to retrieve values from the invoke method.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroupMember(string itemSelection)
        {
            try
            {
                // Same two-step call as AddDeviceGroupMember: fetch the parameters, set
                // ItemSelection, then execute.
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod(
                    "RemoveDeviceGroupMember",
                    null);
                parameters.SetProperty("ItemSelection", itemSelection);
                ConfigurationApiItemWrapper response = parameters.ExecuteMethod("RemoveDeviceGroupMember", null);
                return new ServerTask(response);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                    false,
                    "InputEventFolder",
                    "Unable to call method 'RemoveDeviceGroupMember':" + ex.Message);
            }
            // Null signals a logged ArgumentException; any other exception propagates.
            return null;
        }

        /// <summary>
        /// Execute the method 'RemoveDeviceGroupMember' that uses RemoveDeviceGroupMemberServerTask
        /// to keep the RemoveDeviceGroupMemberServerTask as a reference.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDeviceGroupMemberServerTask RemoveDeviceGroupMember()
        {
            try
            {
                // The caller fills in the parameters on the returned task and runs it.
                return new RemoveDeviceGroupMemberServerTask(Wrapper.ExecuteMethod(
                "RemoveDeviceGroupMember",
                null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                        false,
                        "InputEventFolder",
                        "Unable to call method 'RemoveDeviceGroupMember':" + ex.Message);
            }
            return null;
        }
        #endregion Method Invoke
    }
}
