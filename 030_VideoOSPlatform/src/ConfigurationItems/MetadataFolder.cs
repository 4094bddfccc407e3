using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The PRIBEZO representation of the MetadataFolder configuration item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MetadataFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataFolder"/> class.
        /// </summary>
        /// <param name="serverId">The ServerId.</param>
        /// <param name="metadataFolder">The MetadataFolder root object returned from the Configuration API.</param>
        public MetadataFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem metadataFolder) : base(serverId, metadataFolder)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataFolder"/> class.
        /// </summary>
        /// <param name="serverId">The ServerId.</param>
        /// <param name="path">The path to this item in the Configuration API.</param>
        public MetadataFolder(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataFolder"/> class.
        /// </summary>
        /// <param name="fqid">The FQID which identifies the item</param>
        public MetadataFolder(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// Gets the metadatas.
        /// </summary>
        /// <value>The metadatas.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<Metadata> Metadatas
        {
            get
            {
                // The children are read and a new list is built on every access. Only items whose
                // ItemType is exactly "Metadata" are wrapped; all others are skipped.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                List<Metadata> metadatas = new List<Metadata>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in items)
                {
                    if (item.ItemType == "Metadata")
                    {
                        metadatas.Add(new Metadata(ServerId, item));
                    }
                }
                // The result is never null; with no matching children the list is empty. Adding to
                // or removing from it changes only this list, not the folder.
                return metadatas;
            }
        }
        /// <param name="itemSelection">Object collection of type ItemSelection (Optional)</param>
        /// <returns>Task information. Can return null if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDeviceGroupMember(string itemSelection)
        {
            try
            {
                // The call takes two steps under one method name. The first call yields an item,
                // ItemSelection is set on it unchanged, and the second call runs it.
                var rt = Wrapper.ExecuteMethod("AddDeviceGroupMember");
                rt.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(rt.ExecuteMethod("AddDeviceGroupMember"));
            }
            catch (ArgumentException argexc)
            {
                // Only ArgumentException is caught; it is logged and gives null. Other exceptions
                // reach the caller.
                EnvironmentManager.Instance.Log(false, "MetadataFolder", "Unable to call method 'AddDeviceGroupMember':" + argexc.Message);
            }
            return null;
        }
        /// <returns>List of new tasks; Number could be zero or one depending on permissions, if the method is supported and whether the task is still running or completed immediately. Can return a null object if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDeviceGroupMemberServerTask AddDeviceGroupMember()
        {
            try
            {
                // There is no run step here. AddDeviceGroupMemberServerTask receives the item
                // unrun, leaving parameters and execution to it.
                var rt = Wrapper.ExecuteMethod("AddDeviceGroupMember");
                return new AddDeviceGroupMemberServerTask(rt);
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "MetadataFolder", "Unable to call method 'AddDeviceGroupMember':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// Remove members from a groupByRemove
        /// All metadata objects given in the ItemSelection array are removed from the current Device Group
        /// </summary>
        /// <param name="itemSelection">Object collection of type ItemSelection (Optional)</param>
        /// <returns>Task information. Can return null if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroupMember(string itemSelection)
        {
            try
            {
                // This follows the same sequence as AddDeviceGroupMember: itemSelection is set
                // with no null or empty check, then run.
                var rt = Wrapper.ExecuteMethod("RemoveDeviceGroupMember");
                rt.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(rt.ExecuteMethod("RemoveDeviceGroupMember"));
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "MetadataFolder", "Unable to call method 'RemoveDeviceGroupMember':" + argexc.Message);
            }
            return null;
        }
        /// <summary>
        /// Remove members from a groupByRemove
        /// All metadata objects given in the ItemSelection array are removed from the current Device Group
        /// </summary>
        /// <returns>List of new tasks; Number could be zero or one depending on permissions, if the method is supported and whether the task is still running or completed immediately. Can return a null object if the method is not supported by this server version</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDeviceGroupMemberServerTask RemoveDeviceGroupMember()
        {
            try
            {
                // The item is handed over unrun, like AddDeviceGroupMember().
                var rt = Wrapper.ExecuteMethod("RemoveDeviceGroupMember");
                return new RemoveDeviceGroupMemberServerTask(rt);
            }
            catch (ArgumentException argexc)
            {
                EnvironmentManager.Instance.Log(false, "MetadataFolder", "Unable to call method 'RemoveDeviceGroupMember':" + argexc.Message);
            }
            return null;
        }
    }
}
