using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for Hardwares
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareFolder : IConfigurationItem
    {
        #region Private fields

        #endregion

        #region Public Constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'Hardwares' item that represents the parent item in the configuration hierarchy.
        /// </summary>
        /// <param name="serverId">The parent 'serverId' item.</param>
        /// <param name="hardwareFolder">The parent 'HardwareFolder' item.</param>        
        public HardwareFolder(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwareFolder) : base(serverId, hardwareFolder)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'Hardwares' item using the provided 'serverId' item and the path
        /// to the 'Hardware' item. The path is structured as a sequence of item type / item path pairs, with each
        /// pair separated by a slash. For instance, the 'Hardware' item's path is defined as: "HardwareFolder[Hardware.Path='<Hardware.Path>']".
        /// </summary>
        /// <param name="serverId">The Parent 'serverId' item.</param>
        /// <param name="path">The path to the 'Hardware' item in the configuration hierarchy.</param>
        public HardwareFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'Hardwares' item using a Fully Qualified Identifier
        /// </summary>
        /// <param name="fqid">The FQID addressing a 'Hardware' item.</param>
        public HardwareFolder(FQID fqid) : base(fqid)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Collection of builtin child items 'Hardware'
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<Hardware> Hardwares
        {
            get
            {
                // One call for the children per read of Hardwares.
                ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<Hardware> list = new List<Hardware>();
                foreach (ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // Type matching is exact and case-sensitive.
                    if (item.ItemType == "Hardware")
                    {
                        // Each hardware entry gets its own standalone wrapper on the same server.
                        list.Add(new Hardware(ServerId, item));
                    }
                }
                // A snapshot list; changing it does not add or remove hardware.
                return list;
            }
        }

        /// <summary>
        /// Deletes the hardware named in itemSelection and returns a task to track on the server.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask DeleteHardware(string itemSelection)
        {
            // Only ArgumentException is caught; other failures reach the caller.
            try
            {
                // The first call returns the method's argument set; it has not yet deleted
                // anything.
                ConfigurationApiItemWrapper args = this.Wrapper.ExecuteMethod("DeleteHardware", null);
                // ItemSelection must be set on the argument set before the second call sends it.
                args.SetProperty("ItemSelection", itemSelection);
                // The second call on the argument set starts the deletion and returns the task.
                ConfigurationApiItemWrapper result = args.ExecuteMethod("DeleteHardware", null);
                // The task tracks server-side progress; deletion may still be running when this
                // returns.
                return new ServerTask(result);
            }
            catch (ArgumentException ex)
            {
                // An argument failure is logged, not rethrown.
                EnvironmentManager.Instance.Log(false, "HardwareFolder", "Unable to call method 'DeleteHardware':" + ex.Message);
            }

            // Callers must check for null, which means the method could not be called.
            return null;
        }


        /// <summary>
        /// Returns only the argument set for the deletion; the caller fills it in and runs it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public DeleteHardwareServerTask DeleteHardware()
        {
            // Same error handling as the overload that takes a selection.
            try
            {
                // A single call with no arguments gives back the argument wrapper, so no deletion
                // happens here.
                ConfigurationApiItemWrapper result = this.Wrapper.ExecuteMethod("DeleteHardware", null);
                // The typed task exposes the arguments for the caller to set before running it.
                return new DeleteHardwareServerTask(result);
            }
            catch (ArgumentException ex)
            {
                // Logged only; the caller sees null.
                EnvironmentManager.Instance.Log(false, "HardwareFolder", "Unable to call method 'DeleteHardware':" + ex.Message);
            }

            // A null result means the argument set could not be obtained.
            return null;
        }

        #endregion
    }
}
