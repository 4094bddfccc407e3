using VideoOS.ConfigurationApi.ClientService;
using System.Collections.Generic;
using System;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An InputEventGroupFolder is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InputEventGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the InputEventGroupFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="inputEventGroupFolder">Wrapped configuration item</param>
        public InputEventGroupFolder(ServerId serverId, ConfigurationItem inputEventGroupFolder) : base(serverId, inputEventGroupFolder) { }

        /// <summary>
        /// Creates an instance of the InputEventGroupFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public InputEventGroupFolder(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Creates an instance of the InputEventGroupFolder class
        /// </summary>
        /// <param name="fqid">The Full Qualified ID object defining this item</param>
        public InputEventGroupFolder(FQID fqid) : base(fqid) { }

        /// <summary>
        /// Creates an instance of the InputEventGroupFolder class for creation of new child items
        /// </summary>
        public InputEventGroupFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/InputEventGroupFolder") { }

        #region Child Item Lists
        /// <summary>
        /// Gets all instances of type InputEventGroup as a list.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<InputEventGroup> InputEventGroups
        {
            get
            {
                // A new list on each read; it is empty, not null, when there are no groups.
                ConfigurationItem[] subItems = Wrapper.Children();
                List<InputEventGroup> list = new List<InputEventGroup>();
                foreach (ConfigurationItem subItem in subItems)
                {
                    if (subItem.ItemType == "InputEventGroup")
                        list.Add(new InputEventGroup(ServerId, subItem));
                }
                return list;
            }
        }
        #endregion Child Item Lists

        #region Method Invoke

        /// <summary>
        /// Execute the method 'AddDeviceGroup'.
        /// </summary>
        /// <param name="groupName">Key to retrieve values from the invoke method.</param>
        /// <param name="groupDescription">Key to retrieve values from the invoke method.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDeviceGroup(string groupName, string groupDescription)
        {
            try
            {
                // The parameter item from the first call is filled with name and description
                // before the second call runs it.
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod(
                    "AddDeviceGroup",
                    null);
                // Both values are sent as given; null or empty names are left to the server to
                // accept or reject.
                parameters.SetProperty("GroupName", groupName);
                parameters.SetProperty("GroupDescription", groupDescription);
                ConfigurationApiItemWrapper response = parameters.ExecuteMethod("AddDeviceGroup", null);
                return new ServerTask(response);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is logged and turned into a null result.
                EnvironmentManager.Instance.Log(
                    false,
                    "InputEventGroupFolder",
                    "Unable to call method 'AddDeviceGroup':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Execute the method 'AddDeviceGroup' that uses AddDeviceGroupServerTask
        /// to keep the AddDeviceGroupServerTask as a reference.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDeviceGroupServerTask AddDeviceGroup()
        {
            try
            {
                // The caller sets GroupName and GroupDescription on the returned task before
                // running it.
                return new AddDeviceGroupServerTask(Wrapper.ExecuteMethod(
                "AddDeviceGroup",
                null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                        false,
                        "InputEventGroupFolder",
                        "Unable to call method 'AddDeviceGroup':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Execute the method 'RemoveDeviceGroup'.
        /// </summary>
        /// <param name="removeMembers">Key to retrieve values from the invoke method.</param>
        /// <param name="itemSelection">Key to retrieve values from the invoke method.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroup(bool removeMembers, string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod(
                    "RemoveDeviceGroup",
                    null);
                // bool.ToString gives "True" or "False", the form that bool.TryParse reads back.
                parameters.SetProperty("RemoveMembers", removeMembers.ToString());
                // Both parameters must be set before the execute call below.
                parameters.SetProperty("ItemSelection", itemSelection);
                ConfigurationApiItemWrapper response = parameters.ExecuteMethod("RemoveDeviceGroup", null);
                return new ServerTask(response);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                    false,
                    "InputEventGroupFolder",
                    "Unable to call method 'RemoveDeviceGroup':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Execute the method 'RemoveDeviceGroup' that uses RemoveDeviceGroupServerTask
        /// to keep the RemoveDeviceGroupServerTask as a reference.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDeviceGroupServerTask RemoveDeviceGroup()
        {
            try
            {
                // Parameters are left unset for the caller, including RemoveMembers.
                return new RemoveDeviceGroupServerTask(Wrapper.ExecuteMethod(
                "RemoveDeviceGroup",
                null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                        false,
                        "InputEventGroupFolder",
                        "Unable to call method 'RemoveDeviceGroup':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Execute the method 'RemoveDeviceGroup'.
        /// </summary>
        /// <param name="itemSelection">Key to retrieve values from the invoke method.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroup(string itemSelection)
        {
            // This overload never sets RemoveMembers, so the server's default for it applies.
            try
            {
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod(
                    "RemoveDeviceGroup",
                    null);
                parameters.SetProperty("ItemSelection", itemSelection);
                ConfigurationApiItemWrapper response = parameters.ExecuteMethod("RemoveDeviceGroup", null);
                return new ServerTask(response);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                    false,
                    "InputEventGroupFolder",
                    "Unable to call method 'RemoveDeviceGroup':" + ex.Message);
            }
            return null;
        }
        #endregion Method Invoke
    }
}
