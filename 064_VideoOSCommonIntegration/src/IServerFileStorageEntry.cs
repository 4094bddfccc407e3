using System.IO;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface specifying a server file storage entry.
    /// </summary>
    public interface IServerFileStorageEntry
    {
        /// <summary>
        /// Gets id, or file path, of entry.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets full path to file.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Gets a value indicating whether entry has been persisted or not.
        /// </summary>
        bool Persisted { get; }

        /// <summary>
        /// Persist storage after given file content, only allowed if IsPersisted is false.
        /// </summary>
        /// <param name="newId">Unique Id with new path to file. Allowed to be empty.</param>
        void Persist(string newId);

        /// <summary>
        /// Create a stream object linked to file entry being a part of on disk with FileOptions.DeleteOnClose enabled.
        /// </summary>
        Stream CreateStream();
    }
}
