using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// This class defines operations that are available on CameraFolder.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CameraFolder : IConfigurationItem
    {
        /// <summary>
        /// This wrapper can be built from a fetched item, a configuration path or an FQID, and all
        /// three defer to the base class.
        /// </summary>
        public CameraFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem cameraFolder) : base(serverId, cameraFolder)
        {}

        public CameraFolder(ServerId serverId, string path) : base(serverId, path)
        {}

        public CameraFolder(FQID fqid) : base(fqid)
        {}

        /// <summary>
        /// Get Camera (childs) under this item
        /// </summary>
        /// <value>
        /// Returns an empty collection if no child items with ItemType Camera are found.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<Camera> Cameras
        {
            get
            {
                // A new list is built on every read, so changes to it are not reflected in the
                // configuration.
                var children = Wrapper.Children();
                var list = new List<Camera>();
                foreach (var t in children)
                {
                    // Children of any other ItemType are skipped by an exact, case-sensitive
                    // match. When there are no matches the result is an empty list, never null.
                    if (t.ItemType == "Camera")
                    {
                        // Each camera wraps its child item under this folder's ServerId.
                        list.Add(new Camera(ServerId, t));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Invoke method 'AddDeviceGroupMember'
        ///  #tocexclude
        /// </summary>
        /// <returns>A ServerTask is returned so caller may monitor progress.</returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDeviceGroupMember(string itemSelection)
        {
            try
            {
                // This uses the same two-step call as Camera. ItemSelection has to be set on the
                // task item before the second ExecuteMethod.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper task = Wrapper.ExecuteMethod("AddDeviceGroupMember", null);
                task.SetProperty("ItemSelection", itemSelection);
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = task.ExecuteMethod("AddDeviceGroupMember", null);

                return new ServerTask(result);
            }
            catch (ArgumentException exc)
            {
                // Only ArgumentException is caught. The method logs it and returns null, and other
                // exceptions reach the caller.
                EnvironmentManager.Instance.Log(false, "CameraFolder", "Unable to call method 'AddDeviceGroupMember':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'AddDeviceGroupMember'
        ///  #tocexclude
        /// </summary>
        /// <returns>A AddDeviceGroupMemberServerTask is returned so caller may monitor progress. </returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDeviceGroupMemberServerTask AddDeviceGroupMember()
        {
            try
            {
                // Only the first step happens here. No ItemSelection is set and no second
                // ExecuteMethod is made.
                return new AddDeviceGroupMemberServerTask(Wrapper.ExecuteMethod("AddDeviceGroupMember", null));
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "CameraFolder", "Unable to call method 'AddDeviceGroupMember':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'RemoveDeviceGroupMember'
        ///  #tocexclude
        /// </summary>
        /// <returns>A ServerTask is returned so caller may monitor progress.</returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroupMember(string itemSelection)
        {
            try
            {
                // ItemSelection is set on the task item before the second ExecuteMethod.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper task = Wrapper.ExecuteMethod("RemoveDeviceGroupMember", null);
                task.SetProperty("ItemSelection", itemSelection);
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = task.ExecuteMethod("RemoveDeviceGroupMember", null);

                return new ServerTask(result);
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "CameraFolder", "Unable to call method 'RemoveDeviceGroupMember':" + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Invoke method 'RemoveDeviceGroupMember'
        ///  #tocexclude
        /// </summary>
        /// <returns>A RemoveDeviceGroupMemberServerTask is returned so caller may monitor progress. </returns>
        /// <remarks> For internal use</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDeviceGroupMemberServerTask RemoveDeviceGroupMember()
        {
            try
            {
                // Only the first step happens here, with no ItemSelection set.
                return new RemoveDeviceGroupMemberServerTask(Wrapper.ExecuteMethod("RemoveDeviceGroupMember", null));
            }
            catch (ArgumentException exc)
            {
                EnvironmentManager.Instance.Log(false, "CameraFolder", "Unable to call method 'RemoveDeviceGroupMember':" + exc.Message);
            }
            return null;
        }
    }
}
