using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Represents storage cleanup entry.
    /// </summary>
    public interface IServerFileStorageCleanupEntry
    {
        /// <summary>
        /// Gets entry id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets UTC expiration time.
        /// </summary>
        DateTime UtcExpiration { get; }
    }

    /// <summary>
    /// Provides methods that are used to keep storage clean.
    /// </summary>
    public interface IServerFileStorageCleanupProxy
    {
        /// <summary>
        /// Gets a read-only enumerable collection of entries for storage cleanup service.
        /// </summary>
        System.Collections.Generic.IEnumerable<IServerFileStorageCleanupEntry> Entries { get; }

        /// <summary>
        /// Removes a storage entry by the specified entry.
        /// </summary>
        /// <param name="entry">Entry to remove.</param>
        void Remove(IServerFileStorageCleanupEntry entry);

        /// <summary>
        /// Locks cleanup entries for exclusive reading.
        /// </summary>
        /// <returns><c>true</c> if a cleanup entry has been locked.</returns>
        bool LockEntries();

        /// <summary>
        /// Unlocks cleanup entries that have been locked by <see cref="LockEntries"/>.
        /// </summary>
        void UnlockEntries();
    }

    /// <summary>
    /// Defines a service that cleans blobs on a specific interval.
    /// </summary>
    public interface IServerFileStorageCleanupService : IDisposable
    {
        /// <summary>
        /// Starts the server file storage cleanup service with the specified proxy.
        /// </summary>
        /// <param name="cleanupProxy">Cleanup proxy.</param>
        void Start(IServerFileStorageCleanupProxy cleanupProxy);
    }
}
