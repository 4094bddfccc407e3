using System;

using VideoOS.Database;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Common interface for RawDb
    /// </summary>
    /// <remarks>
    /// Objects implementing this interface will communicate directly with the underlying <see cref="MultiClient"/>.
    /// </remarks>
    interface IRawDb : IDisposable
    {
        /// <summary>
        /// Start the underlying multiclient
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the underyling multiclient
        /// </summary>
        void Stop();

        /// <summary>
        /// Get an identifier that can be used to identify a specific timeline used from this <see cref="IRawDb"/> instance.
        /// </summary>
        /// <returns>An identifier</returns>
        RawDbChannel GetChannel();

        /// <summary>
        /// Create a new instance of <see cref="IMultiClient"/>
        /// </summary>
        /// <returns>A new instance of <see cref="IMultiClient"/></returns>
        IMultiClient CreateMulticlient();

        /// <summary>
        /// Get an identifier that can be used to identify a specific event queue used by this <see cref="IRawDb"/>.
        /// </summary>
        /// <param name="eventChannelQueueSize">The estimated number of events in the host's event queue</param>
        /// <param name="eventChannelWaitTimeoutMs">This is the number of milliseconds to wait for the timer before getting the events</param>
        /// <returns>An event to event queue handler</returns>
        RawDbEventChannel GetEventChannel(uint eventChannelQueueSize, uint eventChannelWaitTimeoutMs);

        /// <summary>
        /// Proxy to the multiclient this instance talks to.
        /// </summary>
        IMultiProxy MulticlientProxy { get; }
    }

    /// <summary>
    /// Manages media databases during uninstall. RemoveDatabase takes the storage id together with
    /// its path and folder, so one database folder is named exactly.
    /// </summary>
    public interface IUninstallMediaDbManager : IDisposable
    {
        void Initialize();
        void Start();
        void Stop();
        /// <summary>
        /// Identifies the database folder by storage id, path and folder name together.
        /// </summary>
        void RemoveDatabase(Guid storageId, string storagePath, string folderName);
    }

    /// <summary>
    /// Call Connect before the other members, since they all act on the remote connection it opens.
    /// </summary>
    interface IRemoteMediaDb : IDisposable
    {
        /// <summary>
        /// This method creates a connection to the remote <see cref="MediaDb"/> using the given host and port.
        /// </summary>
        /// <param name="host">Target host</param>
        /// <param name="port">Target port</param>
        void Connect(string host, short port);

        /// <summary>
        /// List the tables in the storage and optionally, their local archive source.
        /// </summary>
        /// <param name="storagePath">Path to the storage</param>
        /// <param name="includeLocalArchives">Include the tables in a local archive source</param>
        /// <returns>All tables matching criteria</returns>
        string[] ListTableNames(string storagePath, bool includeLocalArchives);

        /// <summary>
        /// Delete a table from the remote <see cref="MediaDb"/>
        /// </summary>
        void DeleteTable(string tableName);

        /// <summary>
        /// Move a table from the remote <see cref="MediaDb"/> to a local <see cref="MediaDb"/>.
        /// </summary>
        /// <param name="remoteTableName">The name of the remote table to transfer</param>
        /// <param name="localStoragePath">The path to the local storage</param>
        /// <param name="localTableName">The name for the local table created</param>
        /// <param name="localArchiveSourceTableName">The name for the local archive created in case the source table is part of an archive</param>
        /// <param name="localMediaDb">The <see cref="MediaDb"/> to use for transfer</param>
        /// <param name="logger">Logger used for logging progress</param>
        /// <param name="cancellationToken">A cancellation token used to abort the process early</param>
        /// <returns>True if completed successfully; otherwise false</returns>
        bool MoveTableToLocalDatabase(string remoteTableName, string localStoragePath, string localTableName, string localArchiveSourceTableName, IMediaDb localMediaDb, Microsoft.Extensions.Logging.ILogger logger, System.Threading.CancellationToken cancellationToken);
    }

    /// <summary>
    /// Kinds of media database work; the matching failures are listed in
    /// MediaDatabaseOperationCommandErrorCode.
    /// </summary>
    internal enum MediaDatabaseOperation
    {
        /// <summary>
        /// Apply the given <see cref="RecordingStorageDefinition"/> to the database
        /// </summary>
        ApplyRecordingStorageConfiguration,
        /// <summary>
        /// Update the name of an existing recording storage.
        /// </summary>
        UpdateRecordingStorageName,
        /// <summary>
        /// Update the name of an existing archive storage.
        /// </summary>
        UpdateArchiveStorageName,
        /// <summary>
        /// Create a new recording storage
        /// </summary>
        CreateStorage,
        /// <summary>
        /// Create a new archive storage
        /// </summary>
        CreateArchive
    }
    /// <summary>
    /// Command error code
    /// </summary>
    internal enum MediaDatabaseOperationCommandErrorCode
    {
        /// <summary>
        /// Unknown error
        /// </summary>
        UnknownError,

        /// <summary>
        /// Database operation was performed in failover recorder
        /// </summary>
        NotSupportedInFailover,

        /// <summary>
        /// Failover recording storage not found
        /// </summary>
        FailoverRecordingStorageNotFound,

        /// <summary>
        /// Recording storage not found
        /// </summary>
        RecordingStorageNotFound,

        /// <summary>
        /// Archive storage not found
        /// </summary>
        ArchiveStorageNotFound,

        /// <summary>
        /// No path specified
        /// </summary>
        NoPathSpecified,

        /// <summary>
        /// Current configuration is not the same as previous configuration
        /// </summary>
        ConfigurationMismatch
    }
}
