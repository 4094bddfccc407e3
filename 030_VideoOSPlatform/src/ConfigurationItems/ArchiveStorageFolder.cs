/*
 * Wraps the folder that holds archive storages: it lists the child storages and offers add and
 * remove actions. Each action follows the same two-step call: Wrapper.ExecuteMethod gives a
 * parameter wrapper, the parameters are set as strings, and a second ExecuteMethod on that wrapper
 * gives the result returned as a ServerTask. The parameterless overloads return the typed
 * parameter object after the first step. Failures that raise ArgumentException are logged and turn
 * into a null return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an item of type 'ArchiveStorageFolder' in the configuration.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ArchiveStorageFolder : IConfigurationItem
    {
        /// <summary>
        /// ArchiveStorageFolder constructor
        /// </summary>  
        /// <param name="serverId">serverId for item</param>
        /// <param name="archiveStorageFolder">base configurationItem for class instance initialization</param>
        public ArchiveStorageFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem archiveStorageFolder) : base(serverId, archiveStorageFolder)
        {            
        }
        /// <summary>
        /// ArchiveStorageFolder constructor
        /// </summary>
        /// <param name="serverId">serverId for item</param>
        /// <param name="path">See <see cref="ArchiveStorageFolder"/> for valid paths</param>
        public ArchiveStorageFolder(ServerId serverId, string path) : base (serverId, path)
        {
        }
        /// <summary>
        /// ArchiveStorageFolder constructor
        /// </summary>
        /// <param name="fqid">fqid for ArchiveStorageFolder</param>
        public ArchiveStorageFolder(FQID fqid) : base (fqid)
        {
        }

        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ArchiveStorage> ArchiveStorages
        {
            get
            {
                // A fresh list is built on each read, and only children whose ItemType is exactly
                // "ArchiveStorage" are kept. Each storage is built with the two-argument
                // constructor, so it gets no parent wrapper.
                List<ArchiveStorage> items = new List<ArchiveStorage>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "ArchiveStorage")
                        items.Add(new ArchiveStorage(ServerId, item));
                }
                return items;
            }
        }
        /// <summary>
        /// Executes 'AddArchiveStorage' on the archive storage folder item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddArchiveStorage(string name, string description, string diskPath, double targetFramerate, int retainMinutes, int maxSize)
        {
            try
            {
                // The first call gets the parameter wrapper, the six SetProperty calls fill it,
                // and only the second ExecuteMethod sends them. Setting properties after that
                // second call would not affect this task.
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("AddArchiveStorage");
                task.SetProperty("Name", name);
                task.SetProperty("Description", description);
                task.SetProperty("DiskPath", diskPath);
                // The invariant culture keeps numbers independent of the thread's culture. For
                // example, 12.5 becomes "12.5" rather than "12,5", and 1440 minutes becomes
                // "1440".
                task.SetProperty("TargetFramerate", targetFramerate.ToString(CultureInfo.InvariantCulture));
                task.SetProperty("RetainMinutes", retainMinutes.ToString(CultureInfo.InvariantCulture));
                task.SetProperty("MaxSize", maxSize.ToString(CultureInfo.InvariantCulture));
                task = task.ExecuteMethod("AddArchiveStorage");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorageFolder", "Unable to call method 'AddArchiveStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Returns a parameter object that represents the method.
        /// Typed version of AddArchiveStorage which imediately can apply set operations
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddArchiveStorageServerTask AddArchiveStorage()
        {
            try
            {
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("AddArchiveStorage");
                // No parameters are set here; the returned AddArchiveStorageServerTask must be
                // filled by the caller before it is executed.
                return new AddArchiveStorageServerTask(task);

            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorageFolder", "Unable to call method 'AddArchiveStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Executes 'RemoveArchiveStorage' on the archive storage folder item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveArchiveStorage(string itemSelection, bool deleteIfOffline)
        {
            try
            {
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("RemoveArchiveStorage");
                task.SetProperty("ItemSelection", itemSelection);
                // deleteIfOffline is sent as "True" or "False" from bool.ToString().
                task.SetProperty("DeleteIfOffline", deleteIfOffline.ToString());
                task = task.ExecuteMethod("RemoveArchiveStorage");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorageFolder", "Unable to call method 'RemoveArchiveStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Returns a parameter object that represents the method.
        /// Typed version of RemoveArchiveStorage which imediately can apply set operations
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveArchiveStorageServerTask RemoveArchiveStorage()
        {
            try
            {
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("RemoveArchiveStorage");
                return new RemoveArchiveStorageServerTask(task);

            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorageFolder", "Unable to call method 'RemoveArchiveStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Executes 'RemoveArchiveStorage' on the archive storage folder item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveArchiveStorage(string itemSelection)
        {
            try
            {
                // This overload sets only ItemSelection and leaves DeleteIfOffline untouched on
                // the parameter wrapper before the second ExecuteMethod. The two-argument overload
                // is needed to send that flag.
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("RemoveArchiveStorage");
                task.SetProperty("ItemSelection", itemSelection);
                task = task.ExecuteMethod("RemoveArchiveStorage");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                // As in the other actions, only ArgumentException is logged; other exceptions
                // propagate, and a logged failure returns null.
                EnvironmentManager.Instance.Log(false, "ArchiveStorageFolder", "Unable to call method 'RemoveArchiveStorage':" + e.Message);
            }
            return null;
        }
    }
}
