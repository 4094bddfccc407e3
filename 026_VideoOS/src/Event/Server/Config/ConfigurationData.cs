using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Event.Server.Config
{
    /// <summary>
    /// The action userly being performed on the cache. If the user is saving all available data needs
    /// to be persisted. If reloading reloding all available data to the data cache.
    /// </summary>
    public enum ConfigAction
    {
        /// <summary>
        /// No action to the configuration object.
        /// </summary>
        None,
        /// <summary>
        /// The configuration object is currently being saved.
        /// </summary>
        Saving,
        /// <summary>
        /// Te configuration object is currently loading. Enabels the configurable components to become aware.
        /// </summary>
        Loading,
        /// <summary>
        /// The configuration object is being reloaded.
        /// </summary>
        Reloading
    }

    /// <summary>
    /// Sync the current configuration to the database (to save it) or to the File System (for debugging).
    /// </summary>
    public enum ConfigSyncAction
    {
        /// <summary>
        /// Sync to the Database for persisting a configuration.
        /// </summary>
        SyncToDatabase,
        /// <summary>
        /// Sync to the file system for debugging and finding out why something bad has happened.
        /// </summary>
        SyncToFileSystem,
    }
}
