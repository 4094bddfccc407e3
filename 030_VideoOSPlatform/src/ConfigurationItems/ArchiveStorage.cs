/*
 * Wraps one archive storage item and exposes its settings as typed properties over Wrapper's
 * string values, with a list of its schedule child items and a set of actions. Getters parse the
 * stored string and fall back to a default (0, false or DateTime.MinValue) when parsing fails.
 * Setters write an invariant-culture string and then set Wrapper.IsDirty to true. Each action
 * calls Wrapper.ExecuteMethod to get a parameter wrapper, fills its properties, and calls
 * ExecuteMethod on that wrapper to get the result it wraps in a ServerTask. The parameterless
 * overloads stop after the first call and return a typed task for the caller to fill.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an item of type 'ArchiveStorage' in the configuration.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ArchiveStorage : IConfigurationItem
    {
        /// <summary>
        /// ArchiveStorage constructor
        /// </summary>  
        /// <param name="serverId">serverId for item</param>
        /// <param name="archiveStorage">base configurationItem for class instance initialization</param>
        public ArchiveStorage(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem archiveStorage) : base(serverId, archiveStorage)
        {            
        }
        /// <summary>
        /// ArchiveStorage constructor
        /// </summary>
        /// <param name="serverId">serverId for item</param>
        /// <param name="path">See <see cref="ArchiveStorage"/> for valid paths</param>
        public ArchiveStorage(ServerId serverId, string path) : base (serverId, path)
        {
        }
        /// <summary>
        /// ArchiveStorage constructor
        /// </summary>
        /// <param name="fqid">fqid for ArchiveStorage</param>
        public ArchiveStorage(FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Builds a new list on every read from Wrapper.Children(), so adding to or removing from
        /// the returned collection changes nothing on the item. When no child matches, the result
        /// is an empty list, not null.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ArchiveScheduleChildItem> ArchiveScheduleChildItems
        {
            get
            {
                List<ArchiveScheduleChildItem> items = new List<ArchiveScheduleChildItem>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in Wrapper.Children())
                {
                    // The type string is "ArchiveSchedule", not the class name. Each match is
                    // built with this item's Wrapper as its parent wrapper, unlike the storages in
                    // the folder class, which get no parent.
                    if (item.ItemType == "ArchiveSchedule")
                        items.Add(new ArchiveScheduleChildItem(ServerId, item, Wrapper));
                }
                return items;
            }
        }
        /// <summary>
        /// Archive storage ID
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                // Returned as stored, with no parsing; there is no setter, so the Id can only be
                // read.
                string prop = Wrapper.GetPropertyValue("Id");
                return prop;
            }
        }
        /// <summary>
        /// Date and time of archive storage creation
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime CreatedDate
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("CreatedDate");
                DateTime dt;
                // DateTime.TryParse uses the current culture, so the same stored text can parse on
                // one machine and fail on another. A failure or missing value gives
                // DateTime.MinValue, which callers can test for as "unknown".
                if (DateTime.TryParse(prop, out dt))
                    return dt;
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Date and time of last modification of archive storage
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("LastModified");
                DateTime dt;
                if (DateTime.TryParse(prop, out dt))
                    return dt;
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Path to archive storage base on local server
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DiskPath
        {
            // There is no setter; the only way in this class to send a new DiskPath is
            // MoveArchiveStorage.
            get
            {
                string prop = Wrapper.GetPropertyValue("DiskPath");
                return prop;
            }
        }
        /// <summary>
        /// Archived data that is older than this value will be deleted.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int RetainMinutes
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("RetainMinutes");
                int i = 0;
                // int.TryParse here uses the current culture, while the setter writes with the
                // invariant culture. Empty, null or non-numeric text such as "abc" returns 0,
                // which cannot be told apart from a stored 0.
                if (int.TryParse(prop, out i))
                    return i;
                return 0;
            }
            set
            {
                // The invariant culture keeps digit formatting stable; for example, 10080 (one
                // week in minutes) is written as "10080". IsDirty is set only after the value has
                // been written.
                Wrapper.SetPropertyValue("RetainMinutes", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Maximum size of archived data in megabytes (1024*1024 bytes).
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int MaxSize
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("MaxSize");
                int i = 0;
                // The same parse rule as RetainMinutes applies, so an unparseable value reads as
                // 0. For example, 2048 would mean 2 GB at the stated megabyte unit.
                if (int.TryParse(prop, out i))
                    return i;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("MaxSize", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Enable framerate reduction
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool FramerateReductionEnabled
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("FramerateReductionEnabled");
                bool b;
                // The setter writes bool.ToString(), which is "True" or "False". bool.TryParse
                // ignores case, so the value round-trips, and any other text reads as false.
                if (bool.TryParse(prop, out b))
                    return b;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("FramerateReductionEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// Framerate reduction target
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public System.Double TargetFramerate
        {
            get
            {
                string prop = Wrapper.GetPropertyValue("TargetFramerate");
                double i = 0;
                // NumberStyles.Any with the invariant culture accepts "12.5" as 12.5 and "1,000.5"
                // as 1000.5, since Any allows thousands separators. A comma used as a decimal
                // mark, as in "12,5", is read as a thousands separator rather than a decimal, so
                // it does not give 12.5.
                if (double.TryParse(prop, NumberStyles.Any, CultureInfo.InvariantCulture, out i))
                    return i;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("TargetFramerate", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// The location of the path where the archive storage is mounted
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool Mounted
        {
            get
            {
                // This getter is read-only; MountArchiveStorage and UnmountArchiveStorage are the
                // methods here that act on the mounted state.
                string prop = Wrapper.GetPropertyValue("Mounted");
                bool b;
                if (bool.TryParse(prop, out b))
                    return b;
                return false;
            }
        }
        /// <summary>
        /// Executes 'ReadArchiveStorageInformation' on the archive storage item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ReadArchiveStorageInformation()
        {
            try
            {
                // The first ExecuteMethod returns a parameter wrapper, and the second, called on
                // that wrapper, returns the wrapper for the result. Here no parameters are set
                // between the two calls.
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("ReadArchiveStorageInformation");
                task = task.ExecuteMethod("ReadArchiveStorageInformation");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException is caught and logged; any other exception reaches the
                // caller. After a logged failure the method returns null, so callers must check
                // for null before using the task.
                EnvironmentManager.Instance.Log(false, "ArchiveStorage", "Unable to call method 'ReadArchiveStorageInformation':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Executes 'SetFramerateReductionArchiveStorage' on the archive storage item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask SetFramerateReductionArchiveStorage(bool framerateReductionEnabled)
        {
            try
            {
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("SetFramerateReductionArchiveStorage");
                // The flag is sent as "True" or "False". Unlike the FramerateReductionEnabled
                // setter, which only updates the wrapper's value and IsDirty, this runs the named
                // method through both ExecuteMethod calls.
                task.SetProperty("FramerateReductionEnabled", framerateReductionEnabled.ToString());
                task = task.ExecuteMethod("SetFramerateReductionArchiveStorage");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorage", "Unable to call method 'SetFramerateReductionArchiveStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Returns a parameter object that represents the method.
        /// Typed version of SetFramerateReductionArchiveStorage which imediately can apply set operations
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public SetFramerateReductionArchiveStorageServerTask SetFramerateReductionArchiveStorage()
        {
            try
            {
                // Only the first ExecuteMethod is called. The caller sets parameters on the
                // returned typed task and then calls its Execute, which makes the second call,
                // mirroring RemoveBasicOwnerInfoServerTask.Execute.
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("SetFramerateReductionArchiveStorage");
                return new SetFramerateReductionArchiveStorageServerTask(task);

            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorage", "Unable to call method 'SetFramerateReductionArchiveStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Executes 'MoveArchiveStorage' on the archive storage item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask MoveArchiveStorage(string diskPath)
        {
            try
            {
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("MoveArchiveStorage");
                // diskPath is passed through unchanged, with no checks in this code; a null or
                // empty path goes to the second ExecuteMethod as given.
                task.SetProperty("DiskPath", diskPath);
                task = task.ExecuteMethod("MoveArchiveStorage");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorage", "Unable to call method 'MoveArchiveStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Returns a parameter object that represents the method.
        /// Typed version of MoveArchiveStorage which imediately can apply set operations
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public MoveArchiveStorageServerTask MoveArchiveStorage()
        {
            try
            {
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("MoveArchiveStorage");
                return new MoveArchiveStorageServerTask(task);

            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorage", "Unable to call method 'MoveArchiveStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Executes 'MountArchiveStorage' on the archive storage item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask MountArchiveStorage()
        {
            try
            {
                // Uses the same two-step pattern as ReadArchiveStorageInformation, with no
                // parameters.
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("MountArchiveStorage");
                task = task.ExecuteMethod("MountArchiveStorage");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorage", "Unable to call method 'MountArchiveStorage':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Executes 'UnmountArchiveStorage' on the archive storage item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask UnmountArchiveStorage()
        {
            try
            {
                // Mirrors MountArchiveStorage with the 'UnmountArchiveStorage' method name and the
                // same null-on-ArgumentException rule.
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("UnmountArchiveStorage");
                task = task.ExecuteMethod("UnmountArchiveStorage");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ArchiveStorage", "Unable to call method 'UnmountArchiveStorage':" + e.Message);
            }
            return null;
        }
    }
}
