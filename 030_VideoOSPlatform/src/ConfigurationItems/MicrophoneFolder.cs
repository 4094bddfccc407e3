using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// A representation of a MicrophoneFolder Configuration Item.
    /// </summary>
    [ExcludeFromCodeCoverage()]
    public class MicrophoneFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the MicrophoneFolder class
        /// </summary>
        /// <param name = "serverId">Specify ServerId to use</param>
        /// <param name = "microphoneFolder">MicrophoneFolder Configuration item used for this object</param>
        public MicrophoneFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem microphoneFolder) : base(serverId, microphoneFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MicrophoneFolder class
        /// </summary>
        /// <param name = "serverId">Specify ServerId to use</param>
        /// <param name = "path">The path to this MicrophoneFolder item inside Configuration Item Tree</param>
        public MicrophoneFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MicrophoneFolder class
        /// </summary>
        /// <param name = "fqid">FQID to use</param>
        public MicrophoneFolder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Gets the collection of configured Microphone objects
        /// </summary>
        /// <remarks>
        /// Please notice that the collection objects are read-only, this means that they must be saved
        /// using the parents method SetChildren.
        /// </remarks>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<Microphone> Microphones
        {
            get
            {
                // Children are fetched again on every read, so each access builds new Microphone
                // objects in a new list. Changes made to the list itself are not written back.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                List<Microphone> list = new List<Microphone>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configurationItem in items)
                {
                    // Only children whose ItemType is exactly "Microphone" are kept, so other
                    // child types are skipped. With no matches, the result is an empty list, not
                    // null.
                    if (configurationItem.ItemType == "Microphone")
                        list.Add(new Microphone(ServerId, configurationItem));
                }
                return list;
            }
        }

        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of AddDeviceGroupMember
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDeviceGroupMember(string itemSelection)
        {
            try
            {
                // The call takes two steps. The first ExecuteMethod returns the parameter wrapper,
                // ItemSelection is set on it, and the second call runs the method.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper preResponse = Wrapper.ExecuteMethod("AddDeviceGroupMember");
                preResponse.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(preResponse.ExecuteMethod("AddDeviceGroupMember"));
            }
            catch(ArgumentException e)
            {
                // Only ArgumentException is caught and logged, after which null is returned. Other
                // exceptions reach the caller.
                EnvironmentManager.Instance.Log(false, "MicrophoneFolder", "Unable to call method 'AddDeviceGroupMember':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of AddDeviceGroupMember (Advanced)
        /// </summary>
        /// <returns>A AddDeviceGroupMemberServerTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDeviceGroupMemberServerTask AddDeviceGroupMember()
        {
            try
            {
                // Only the first step happens here. The task wraps the parameter wrapper with
                // ItemSelection unset, and the caller must set it and run it.
                return new AddDeviceGroupMemberServerTask(Wrapper.ExecuteMethod("AddDeviceGroupMember"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MicrophoneFolder", "Unable to call method 'AddDeviceGroupMember':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of RemoveDeviceGroupMember
        /// </summary>
        /// <returns>A MethodInvokeTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroupMember(string itemSelection)
        {
            try
            {
                // This uses the same two-step pattern as AddDeviceGroupMember. The selection
                // string is passed through unchanged.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper preResponse = Wrapper.ExecuteMethod("RemoveDeviceGroupMember");
                preResponse.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(preResponse.ExecuteMethod("RemoveDeviceGroupMember"));
            }
            catch(ArgumentException e)
            {
                // A null result means the method could not be prepared or invoked; callers must
                // check for it.
                EnvironmentManager.Instance.Log(false, "MicrophoneFolder", "Unable to call method 'RemoveDeviceGroupMember':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Initialize a MethodInvokeTask that can be used for invocation of RemoveDeviceGroupMember (Advanced)
        /// </summary>
        /// <returns>A RemoveDeviceGroupMemberServerTask object or null, if the Configuration Item has no such method.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDeviceGroupMemberServerTask RemoveDeviceGroupMember()
        {
            try
            {
                // The task is returned before ItemSelection is set, so the caller completes and
                // runs it.
                return new RemoveDeviceGroupMemberServerTask(Wrapper.ExecuteMethod("RemoveDeviceGroupMember"));
            }
            catch(ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "MicrophoneFolder", "Unable to call method 'RemoveDeviceGroupMember':" + e.Message);
            }
            return null;
        }
    }
}
