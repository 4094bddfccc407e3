using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// A representation of a MetadataGroupFolder Configuration Item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MetadataGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the MetadataGroupFolder class
        /// </summary>
        /// <param name = "serverId">Specify ServerId to use</param>
        /// <param name = "metadataGroupFolder">MetadataGroupFolder Configuration item used for this object</param>
        public MetadataGroupFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem metadataGroupFolder) : base(serverId, metadataGroupFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MetadataGroupFolder class
        /// </summary>
        /// <param name = "serverId">Specify ServerId to use</param>
        /// <param name = "path">The path to this MetadataGroupFolder item inside Configuration Item Tree</param>
        public MetadataGroupFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MetadataGroupFolder class
        /// </summary>
        /// <param name = "fqid">FQID to use</param>
        public MetadataGroupFolder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MetadataGroupFolder class
        /// </summary>
        public MetadataGroupFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/MetadataGroupFolder")
        {
        }

        /// <summary>
        /// Gets the collection of configured MetadataGroup objects
        /// </summary>
        /// <remarks>
        /// Please notice that the collection objects are read-only, this means that they must be saved
        /// using the parents method SetChildren.
        /// </remarks>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<MetadataGroup> MetadataGroups
        {
            get
            {
                // Children are fetched again on every read, so each access returns a new list of
                // new MetadataGroup objects. Adding to or removing from that list changes nothing
                // on the server.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                List<MetadataGroup> list = new List<MetadataGroup>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in items)
                {
                    // Only children whose ItemType is exactly "MetadataGroup" are kept, using an
                    // ordinal, case-sensitive comparison. When there are no children, the result
                    // is an empty list, not null.
                    if (configurationItem.ItemType == "MetadataGroup")
                        list.Add(new MetadataGroup(ServerId, configurationItem));
                }
                return list;
            }
        }

        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of AddDeviceGroup
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDeviceGroup(string groupName, string groupDescription)
        {
            try
            {
                // Invoking a method takes two steps. The first ExecuteMethod returns a wrapper
                // that holds the method's parameters; those are filled in, and a second
                // ExecuteMethod with the same name then runs it.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper preResponse = Wrapper.ExecuteMethod("AddDeviceGroup");
                // Parameter names are sent exactly as written, so they must match the server's
                // names character for character.
                preResponse.SetProperty("GroupName", groupName);
                preResponse.SetProperty("GroupDescription", groupDescription);
                return new ServerTask(preResponse.ExecuteMethod("AddDeviceGroup"));
            }
            catch(ArgumentException e)
            {
                // Only ArgumentException is caught. It is logged and the method falls through to
                // return null, while any other exception reaches the caller.
                EnvironmentManager.Instance.Log(false, "MetadataGroupFolder", "Unable to call method 'AddDeviceGroup':" + e.Message);
            }
            // Callers must check for null, which means the method could not be prepared or
            // invoked.
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of AddDeviceGroup (Advanced)
        /// </summary>
        /// <returns>A AddDeviceGroupServerTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDeviceGroupServerTask AddDeviceGroup()
        {
            try
            {
                // Only the first step happens here. The task wraps the parameter wrapper with
                // nothing set, so the caller fills in GroupName and GroupDescription and runs it.
                return new AddDeviceGroupServerTask(Wrapper.ExecuteMethod("AddDeviceGroup"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MetadataGroupFolder", "Unable to call method 'AddDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of RemoveDeviceGroup
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroup(bool removeMembers, string itemSelection)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper preResponse = Wrapper.ExecuteMethod("RemoveDeviceGroup");
                // bool.ToString writes "True" or "False" whatever the current culture is.
                preResponse.SetProperty("RemoveMembers", removeMembers.ToString());
                preResponse.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(preResponse.ExecuteMethod("RemoveDeviceGroup"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MetadataGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of RemoveDeviceGroup (Advanced)
        /// </summary>
        /// <returns>A RemoveDeviceGroupServerTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDeviceGroupServerTask RemoveDeviceGroup()
        {
            try
            {
                // The task is returned before RemoveMembers or ItemSelection is set, so the caller
                // supplies both before running it.
                return new RemoveDeviceGroupServerTask(Wrapper.ExecuteMethod("RemoveDeviceGroup"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MetadataGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of RemoveDeviceGroup
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroup(string itemSelection)
        {
            try
            {
                // This overload never sets RemoveMembers, so the parameter keeps whatever value
                // the first step returned it with.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper preResponse = Wrapper.ExecuteMethod("RemoveDeviceGroup");
                preResponse.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(preResponse.ExecuteMethod("RemoveDeviceGroup"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MetadataGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + e.Message);
            }
            return null;
        }
    }
}
