/*
 * Folder wrapper that lists its "Output" children as Output objects and runs two server methods,
 * AddDeviceGroupMember and RemoveDeviceGroupMember, through the inherited Wrapper. Each method has
 * an overload taking an item selection: it takes the wrapper from a first ExecuteMethod call, sets
 * "ItemSelection" on it, and executes the same name again to get a ServerTask. Each also has a
 * parameterless overload that returns the first wrapper inside a typed task. In all four calls an
 * ArgumentException is logged under "OutputFolder" and null is returned.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class OutputFolder : IConfigurationItem
    {
        public OutputFolder(ServerId serverId, ConfigurationItem outputFolder) : base(serverId, outputFolder) {}

        public OutputFolder(ServerId serverId, string path) : base(serverId, path) {}

        public OutputFolder(FQID fqid) : base(fqid) {}

        /// <summary>
        /// Re-queries Children() on each read and wraps every child whose ItemType is "Output".
        /// Other types are skipped, and no match gives an empty list.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<Output> Outputs
        {
            get
            {
                ConfigurationItem[] children = Wrapper.Children();
                List<Output> list = new List<Output>();
                foreach (ConfigurationItem item in children)
                {
                    if (item.ItemType == "Output")
                    {
                        list.Add(new Output(ServerId, item));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// The order matters here. ItemSelection must be written onto the wrapper from the first
        /// call before the second call runs on that same wrapper.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDeviceGroupMember(string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddDeviceGroupMember", null);

                wrapper.SetProperty("ItemSelection", itemSelection);

                var result = wrapper.ExecuteMethod("AddDeviceGroupMember", null);
                return new ServerTask(result);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "OutputFolder", "Unable to call method 'AddDeviceGroupMember':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Only the first ExecuteMethod call is made, and its wrapper is returned as an
        /// AddDeviceGroupMemberServerTask with ItemSelection unset.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDeviceGroupMemberServerTask AddDeviceGroupMember()
        {
            try
            {
                return new AddDeviceGroupMemberServerTask(Wrapper.ExecuteMethod("AddDeviceGroupMember", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "OutputFolder", "Unable to call method 'AddDeviceGroupMember':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Mirrors AddDeviceGroupMember(string), using the method name "RemoveDeviceGroupMember"
        /// for both calls.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDeviceGroupMember(string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemoveDeviceGroupMember", null);

                wrapper.SetProperty("ItemSelection", itemSelection);

                var result = wrapper.ExecuteMethod("RemoveDeviceGroupMember", null);
                return new ServerTask(result);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "OutputFolder", "Unable to call method 'RemoveDeviceGroupMember':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Mirrors the parameterless AddDeviceGroupMember, returning a
        /// RemoveDeviceGroupMemberServerTask, or null after a logged ArgumentException.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDeviceGroupMemberServerTask RemoveDeviceGroupMember()
        {
            try
            {
                return new RemoveDeviceGroupMemberServerTask(Wrapper.ExecuteMethod("RemoveDeviceGroupMember", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "OutputFolder", "Unable to call method 'RemoveDeviceGroupMember':" + ex.Message);
            }
            return null;
        }
    }
}
