using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides methods for centralized storage.
    /// </summary>
    /// <remarks>
    /// Methods in this interface is allowed to throw any methods associated with IO.
    /// </remarks>
    public interface IServerFileStorage : IDisposable
    {
        /// <summary>
        /// Gets root directory.
        /// </summary>
        string RootDirectory { get; }

        /// <summary>
        /// Gets disk quota management.
        /// </summary>
        IServerFileStorageQuota Quota { get; }

        /// <summary>
        /// Purges and removes all contents.
        /// </summary>
        void PurgeDataFolder();
        
        /// <summary>
        /// Create a temporary file to store data to, that will automatically be disposed after a timeout.
        /// </summary>
        /// <returns>Storage object that can be used to map to a stream, once only registered with persist call.</returns>
        IServerFileStorageEntry CreateStorage();

        /// <summary>
        /// Returns storage to pool for reuse if possible.
        /// </summary>
        /// <param name="storage">Storage object.</param>
        void ReturnStorage(IServerFileStorageEntry storage);

        /// <summary>
        /// Returns an instance of a persisted storage, or null if the file has been removed.
        /// </summary>
        /// <param name="id">Id, generally a path, of storage instance.</param>
        IServerFileStorageEntry GetStorage(string id);
    }
}
