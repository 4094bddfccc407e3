using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item type StorageFolder from Management Server
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StorageFolder : IConfigurationItem
    {
        /// <summary>
        /// Create a StorageFolder configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="storageFolder">Configuration item retrieved from another item</param>
        public StorageFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem storageFolder) : base(serverId, storageFolder)
        {
        }

        /// <summary>
        /// Create a StorageFolder configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="path">Configuration item path</param>
        public StorageFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a StorageFolder configuration item
        /// </summary>
        /// <param name="fqid">The fqid to where this instance should point.</param>
        public StorageFolder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Child items to the storage folder
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<Storage> Storages
        {
            get
            {
                // Children are fetched from the server on every read, so each access returns a new
                // list of new Storage wrappers.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                List<Storage> storages = new List<Storage>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in items)
                {
                    // Only children whose item type is exactly "Storage" are kept; any other child
                    // type is skipped, and an empty folder gives an empty list rather than null.
                    if (item.ItemType == "Storage")
                    {
                        storages.Add(new Storage(ServerId, item));
                    }
                }
                return storages;
            }
        }

        /// <summary>
        /// Add a new storage
        /// </summary>
        /// <param name="name">Name of the storage</param>
        /// <param name="description">Description of the storage</param>
        /// <param name="diskPath">DiskPath of the storage</param>
        /// <param name="signing">Signing of the storage</param>
        /// <param name="retainMinutes">RetainMinutes of the storage</param>
        /// <param name="maxSize">MaxSize of the storage</param>
        /// <returns>ServerTask for further query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddStorage(string name, string description, string diskPath, bool signing, int retainMinutes, int maxSize)
        {
            try
            {
                // The first ExecuteMethod call returns a wrapper holding the method's parameters;
                // they must be filled in before the second call actually runs AddStorage.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper refreshedwrapper = Wrapper.ExecuteMethod("AddStorage");
                refreshedwrapper.SetProperty("Name", name);
                refreshedwrapper.SetProperty("Description", description);
                refreshedwrapper.SetProperty("DiskPath", diskPath);
                // bool.ToString gives "True" or "False", which does not depend on culture, so no
                // culture argument is needed here.
                refreshedwrapper.SetProperty("Signing", signing.ToString());
                // Numbers are written with the invariant culture so the server receives the same
                // digits whatever the client's regional settings are.
                refreshedwrapper.SetProperty("RetainMinutes", retainMinutes.ToString(CultureInfo.InvariantCulture));
                refreshedwrapper.SetProperty("MaxSize", maxSize.ToString(CultureInfo.InvariantCulture));
                // The second ExecuteMethod call on the filled-in parameter wrapper is the one that
                // starts the task on the server.
                return new ServerTask(refreshedwrapper.ExecuteMethod("AddStorage"));
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught and logged; any other exception propagates to
                // the caller.
                EnvironmentManager.Instance.Log(false, "StorageFolder", "Unable to call method 'AddStorage':" + ex.Message);
            }

            // A null return means the call failed with an ArgumentException, so callers must check
            // for null before using the task.
            return null;
        }

        /// <summary>
        /// Add Storage method returning a AddStorageServerTask object
        /// </summary>
        /// <returns>AddStorageServerTask for further query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddStorageServerTask AddStorage()
        {
            try
            {
                // Only the parameter stage is run here; the caller fills in the returned task's
                // properties and then runs the method through it.
                return new AddStorageServerTask(Wrapper.ExecuteMethod("AddStorage"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "StorageFolder", "Unable to call method 'AddStorage':" + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Remove a storage
        /// </summary>
        /// <param name="itemSelection">Storage selection</param>
        /// <returns>ServerTask for further query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveStorage(string itemSelection)
        {
            try
            {
                // As with AddStorage, this first call only fetches the parameter set, and nothing
                // is removed until the second call.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper refreshedwrapper = Wrapper.ExecuteMethod("RemoveStorage");
                refreshedwrapper.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(refreshedwrapper.ExecuteMethod("RemoveStorage"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "StorageFolder", "Unable to call method 'RemoveStorage':" + ex.Message);
            }

            // Null signals a logged ArgumentException, not an empty result.
            return null;
        }

        /// <summary>
        /// Remove Storage method returning a RemoveStorageServerTask object
        /// </summary>
        /// <returns>RemoveStorageServerTask for further query result</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveStorageServerTask RemoveStorage()
        {
            try
            {
                // Returns the unexecuted parameter stage, so the removal only happens once the
                // caller runs it through the returned task.
                return new RemoveStorageServerTask(Wrapper.ExecuteMethod("RemoveStorage"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "StorageFolder", "Unable to call method 'RemoveStorage':" + ex.Message);
            }

            return null;
        }
    }
}
