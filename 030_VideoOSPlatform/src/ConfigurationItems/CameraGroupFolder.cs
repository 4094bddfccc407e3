using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Camera Groups.
    /// Found under the tree node: Devices
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CameraGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the CameraGroupFolder class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="cameraGroupFolder"></param>
        public CameraGroupFolder(ServerId serverId, ConfigurationItem cameraGroupFolder)
            : base(serverId, cameraGroupFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CameraGroupFolder class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public CameraGroupFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CameraGroupFolder class.
        /// </summary>
        /// <param name="fqid"></param>
        public CameraGroupFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CameraGroupFolder class.
        /// </summary>
        public CameraGroupFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, "/CameraGroupFolder")
        { }

        /// <summary>
        /// Camera groups within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<CameraGroup> CameraGroups
        {
            // Each read queries the server for the children again and builds a new list, so
            // callers should keep the result rather than read the property in a loop.
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<CameraGroup>();
                foreach (var child in childs)
                {
                    // Children of any other item type are skipped, so a folder with no camera
                    // groups gives an empty list, not null.
                    if (child.ItemType == "CameraGroup")
                        returnCollection.Add(new CameraGroup(ServerId, child));
                }
                // The list is a snapshot; adding to it or removing from it does not change the
                // server.
                return returnCollection;
            }
        }

        /// <summary>
        ///Server Task completion of the method 'Add device group' with parameters.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDeviceGroup(string groupName, string groupDescription)
        {
            // Only ArgumentException is caught and logged; any other exception from the wrapper
            // reaches the caller.
            try
            {
                ConfigurationApiItemWrapper itemWrapper;
                // The first call on the folder returns a wrapper for the method's parameters, not
                // a finished task.
                itemWrapper = Wrapper.ExecuteMethod("AddDeviceGroup");
                // Parameters must be set on that returned wrapper before the second call, which is
                // the one that runs the method.
                itemWrapper.SetProperty("GroupName", groupName);
                itemWrapper.SetProperty("GroupDescription", groupDescription);
                // Both calls use the same method name; the second, made on the parameter wrapper,
                // starts the server task.
                return new ServerTask(itemWrapper.ExecuteMethod("AddDeviceGroup"));
            }
            catch (ArgumentException e)
            {
                // Failure is logged as a non-error entry and null is returned, so callers must
                // check for null.
                EnvironmentManager.Instance.Log(false, "CameraGroupFolder", "Unable to call method 'AddDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        ///Server Task completion of the method 'Add device group'.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDeviceGroupServerTask AddDeviceGroup()
        {
            try
            {
                // The task is wrapped after only the first call, so the caller fills in the
                // parameters and runs it through the typed task object.
                return new AddDeviceGroupServerTask(Wrapper.ExecuteMethod("AddDeviceGroup"));
            }
            catch (ArgumentException e)
            {
                // Returns null after logging instead of throwing; callers must check the result.
                EnvironmentManager.Instance.Log(false, "CameraGroupFolder", "Unable to call method 'AddDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        ///Server Task completion of the method 'Remove device group' with parameters.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroup(bool removeMembers, string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper itemWrapper;
                itemWrapper = Wrapper.ExecuteMethod("RemoveDeviceGroup");
                // The flag goes to the server as the text of bool.ToString(), so "True" or
                // "False".
                itemWrapper.SetProperty("RemoveMembers", removeMembers.ToString());
                itemWrapper.SetProperty("ItemSelection", itemSelection);
                // Runs the method with both parameters set; the server task reports the outcome.
                return new ServerTask(itemWrapper.ExecuteMethod("RemoveDeviceGroup"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "CameraGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        ///Server Task completion of the method 'Remove device group'.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDeviceGroupServerTask RemoveDeviceGroup()
        {
            try
            {
                // Only the first call is made; the caller sets parameters on the typed task and
                // runs it.
                return new RemoveDeviceGroupServerTask(Wrapper.ExecuteMethod("RemoveDeviceGroup"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "CameraGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        ///Server Task completion of the method 'Remove device group' with parameters.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroup(string itemSelection)
        {
            try
            {
                // This overload leaves RemoveMembers unset, so the server's own default applies to
                // it.
                ConfigurationApiItemWrapper itemWrapper;
                itemWrapper = Wrapper.ExecuteMethod("RemoveDeviceGroup");
                itemWrapper.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(itemWrapper.ExecuteMethod("RemoveDeviceGroup"));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "CameraGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + e.Message);
            }
            return null;
        }
    }
}
