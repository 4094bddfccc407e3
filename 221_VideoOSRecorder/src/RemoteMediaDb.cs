/*
 * Opens a raw channel to a remote media database and uses it to list, delete and move recording
 * tables. Connect must run first, because ListTableNames, DeleteTable and MoveTableToLocalDatabase
 * all use the stored channel. A move reads the remote table as a dump of chunks and writes them
 * into a table created in the local database through a second channel. It deletes the remote table
 * only after the local writer has closed successfully. Database failures become
 * RemoteMediaDbException in the connect, list and delete paths, while a move reports failure
 * through a false return and the logger; Dispose releases the remote channel.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Provides remote database utility methods.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "False positive.")]
    internal sealed class RemoteMediaDb : IRemoteMediaDb
    {
        /// <summary>
        /// Remote channel set by Connect; it is null until then and again after Dispose, and every
        /// table operation shares it.
        /// </summary>
        private RawDbChannel _channel;
        /// <summary>
        /// Factory used to build connection attributes and channels; the constructor takes it from
        /// the shared singleton instance.
        /// </summary>
        private IMediaDbFactory _mediaDbFactory;
        /// <summary>
        /// Supplies the token used when database token authentication is enabled.
        /// </summary>
        private readonly IMediaDbTokenHandler _mediaDbTokenHandler;

        /// <summary>
        /// Constructor for class RemoteMediaDb.
        /// </summary>
        /// <param name="mediaDbTokenHandler">Instance of IMediaDbTokenHandler.</param>
        public RemoteMediaDb(IMediaDbTokenHandler mediaDbTokenHandler)
        {
            _mediaDbFactory = MediaDbFactory.Instance;
            _mediaDbTokenHandler = mediaDbTokenHandler ?? throw new ArgumentNullException(nameof(mediaDbTokenHandler));
        }

        /// <summary>
        /// Connects to remote media database.
        /// </summary>
        /// <exception cref="RemoteMediaDbException">Thrown on connection problem.</exception>
        /// <param name="host">Remote host name.</param>
        /// <param name="port">Remote port.</param>
        public void Connect(string host, short port)
        {
            try
            {
                // Only ConnectionException is wrapped here; any other exception from
                // ConnectInternal passes through unchanged.
                _channel = ConnectInternal(host, port);
            }
            catch (ConnectionException e)
            {
                throw new RemoteMediaDbException("Connecting to remote media database failed.", e);
            }
        }

        /// <summary>
        /// Builds token-based or anonymous socket connection attributes depending on the recorder
        /// configuration, then opens a channel; the short port from Connect is widened to int here.
        /// </summary>
        private RawDbChannel ConnectInternal(string host, int port)
        {
            IConnectionAttributes attributes;

            if (RecorderConfig.Instance.Database.Authentication.TokenEnabled)
            {
                // If the refresh throws UnauthorizedAccessException, the connection is still
                // attempted with the token left at its initial value.
                string token = string.Empty;
                try
                {
                    token = _mediaDbTokenHandler.RefreshToken();
                }
                catch (System.UnauthorizedAccessException)
                {
                    //Do nothing as we want to try to connect even if this fails.
                }

                // Server encryption comes from the main configuration in both branches, so the
                // choice of token or anonymous attributes does not affect encryption.
                attributes = _mediaDbFactory.CreateConnectionAttributesSocketToken(
                    host,
                    port,
                    token,
                    RecorderConfig.Instance.Main.ServerEncryptionConfiguration.Enabled
                    );
            }
            else
            {
                attributes = _mediaDbFactory.CreateConnectionAttributesSocketAnonymous(
                    host,
                    port,
                    RecorderConfig.Instance.Main.ServerEncryptionConfiguration.Enabled
                    );
            }

            // Declared outside the try so that a channel which was built but failed to open can be
            // closed before the exception is rethrown; if the constructor itself throws, channel
            // stays null and nothing is closed.
            RawDbChannel channel = null;
            try
            {
                channel = new RawDbChannel(_mediaDbFactory, attributes);
                channel.Open();
            }
            catch (DatabaseException)
            {
                channel?.Close();
                throw;
            }

            return channel;
        }

        /// <summary>
        /// List table names in the remote media database.
        /// </summary>
        /// <param name="storagePath">Path to the recording storage in the camera, the value is formatted as a URI</param>
        /// <param name="includeLocalArchives">True if local archives should be included in the search.</param>
        /// <exception cref="RemoteMediaDbException">Throws exception if the action failed.</exception>
        /// <returns>List of string with table names.</returns>
        public string[] ListTableNames(string storagePath, bool includeLocalArchives)
        {
            try
            {
                // Uses the channel opened by Connect; storagePath is passed to the remote
                // connection unchanged.
                return _channel.Connection.ListTableNames(storagePath, includeLocalArchives);
            }
            catch (DatabaseException exception)
            {
                throw new RemoteMediaDbException("List table names from remote media database failed.", exception);
            }
        }

        /// <summary>
        /// Delete table in the remote media database.
        /// </summary>
        /// <param name="tableName">Name of table to delete.</param>
        /// <exception cref="RemoteMediaDbException">Throws exception if the action failed.</exception>
        public void DeleteTable(string tableName)
        {
            try
            {
                // Deletes from the recording table class only.
                _channel.Connection.DeleteTable(tableName, TableClass.Recording);
            }
            catch (DatabaseException exception)
            {
                throw new RemoteMediaDbException("Failed to delete table", exception);
            }
        }

        /// <summary>
        /// Copies a table from a remote database to the local database.
        /// </summary>
        /// <param name="remoteTableName">The table on the remote media database to copy.</param>
        /// <param name="localStoragePath">The path to the local database to copy the table to.</param>
        /// <param name="localTableName">The name of the table in the local database to create.</param>
        /// <param name="localArchiveSourceTableName">A text to be stored together with the copied table, it is used to keep track of the transferred tables.</param>
        /// <param name="localMediaDb">The media database that is being copied to.</param>
        /// <param name="logger">The current logger.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="RemoteMediaDbException">Throws exception if the action failed.</exception>
        /// <returns>True if the transfer goes well.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "False positive.")]
        public bool MoveTableToLocalDatabase(
            string remoteTableName,
            string localStoragePath,
            string localTableName,
            string localArchiveSourceTableName,
            IMediaDb localMediaDb,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // Every reference argument is checked before any work starts, so a null fails with
            // ArgumentNullException and no channel is created.
            if (remoteTableName == null)
                throw new ArgumentNullException(nameof(remoteTableName));
            if (localStoragePath == null)
                throw new ArgumentNullException(nameof(localStoragePath));
            if (localTableName == null)
                throw new ArgumentNullException(nameof(localTableName));
            if (localArchiveSourceTableName == null)
                throw new ArgumentNullException(nameof(localArchiveSourceTableName));
            if (localMediaDb == null)
                throw new ArgumentNullException(nameof(localMediaDb));
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));

            // If cancellation was already requested, the method returns false before it logs
            // anything or opens the local channel.
            if (cancellationToken.IsCancellationRequested)
                return false;

            bool completedSuccessfully = false;
            logger.LogInformation(
                "MoveRemoteTableHere: Start moving remote table {RemoteTableName} to {LocalStoragePath} ({LocalTableName})",
                remoteTableName, localStoragePath, localTableName);

            // The local channel comes from the target database and is closed in the finally block
            // on every path, including the early false returns below.
            RawDbChannel rawDbChannel = localMediaDb.CreateChannel();
            try
            {
                ITableDumpReader remoteDumpReader;
                try
                {
                    // If the remote reader cannot be opened, the method returns false without
                    // creating the local table.
                    remoteDumpReader = _channel.Connection.OpenTableDumpReader(remoteTableName);
                }
                catch (TableDumpReaderException exception)
                {
                    logger.LogDebug(
                        "MoveRemoteTableHere: Failed to open table dump reader. Exception: {Exception}",
                        exception);
                    return false;
                }

                try
                {
                    // The local table is created, or found to exist already, before a writer is
                    // opened on it.
                    CreateAndCloseLocalTable(localStoragePath, localTableName, localMediaDb, rawDbChannel);
                }
                catch (TableException ex)
                {
                    logger.LogDebug(
                        "MoveRemoteTableHere: Failed to create local table. Exception: {Exception}",
                        ex);
                    return false;
                }

                ITableDumpWriter localDumpWriter;

                try
                {
                    localDumpWriter = rawDbChannel.Connection.OpenTableDumpWriter(localTableName);
                }
                catch (TableDumpWriterException exception)
                {
                    logger.LogDebug(
                        "MoveRemoteTableHere: Failed to open table dump writer. Exception: {Exception}",
                        exception);
                    return false;
                }

                // The remote reader is closed whether or not the transfer succeeded.
                completedSuccessfully = TransferChunks(remoteDumpReader, localDumpWriter, logger, cancellationToken);
                logger.LogDebug("MoveRemoteTableHere: CloseTableDumpReader");
                _channel.Connection.CloseTableDumpReader(remoteDumpReader);

                try
                {
                    logger.LogDebug("MoveRemoteTableHere: CloseTableDumpWriter");

                    // The third argument is true only when the transfer failed, which is the value
                    // the error log below reports as removeTable.
                    rawDbChannel.Connection.CloseTableDumpWriter(
                        localDumpWriter,
                        localArchiveSourceTableName,
                        !completedSuccessfully);
                }
                catch (DatabaseException exception)
                {
                    // A failure to close the writer turns the whole move into a failure, which
                    // also skips the remote delete below.
                    completedSuccessfully = false;
                    logger.LogError("MoveRemoteTableHere: CloseTableDumpWriter failed. removeTable: {RemoveTable}. Error : {Exception}",
                        !completedSuccessfully,
                        exception);
                }

                // The remote table is deleted only after all chunks were transferred and the local
                // writer closed cleanly; a failed delete is logged, but the method still returns
                // true and the table then exists on both sides.
                if (completedSuccessfully)
                {
                    try
                    {
                        logger.LogInformation("MoveRemoteTableHere: Deleting remote source table {RemoteTableName}",
                            remoteTableName);
                        _channel.Connection.DeleteTable(remoteTableName, TableClass.Recording);
                    }
                    catch (DatabaseException exception)
                    {
                        logger.LogError(
                            "MoveRemoteTableHere: Deleting remote table failed. Error : {Exception}",
                            exception);
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns and any exception not caught
                // above.
                rawDbChannel.Close();
                logger.LogDebug("MoveRemoteTableHere: rawDbChannel.Close() successful");
            }

            return completedSuccessfully;
        }

        /// <summary>
        /// Takes the lock object the local database returns for this table name, so the existence
        /// check and the creation happen as one step for callers using the same lock. An existing
        /// table is left as it is, and a newly created table is closed straight away.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "False positive.")]
        private static void CreateAndCloseLocalTable(
            string localStoragePath,
            string localTableName,
            IMediaDb localMediaDb,
            RawDbChannel localChannel)
        {
            object createTableLock = localMediaDb.GetCreateTableLockObject(localTableName);

            lock (createTableLock)
            {
                try
                {
                    if (localChannel.Connection.TableExists(localTableName))
                    {
                        return;
                    }
                    ITable table = localChannel.Connection.CreateTableExclusively(
                        localTableName,
                        localStoragePath);
                    localChannel.Connection.CloseTable(table);
                }
                catch (TableException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies chunks one at a time from reader to writer, looping as many times as the reader's
        /// reported count, and disposes each fetched chunk in the finally block even when writing
        /// fails. Returns false on a count, read or write failure or on cancellation, and true when
        /// the count reaches zero. Example: a count of 3 runs three iterations and checks
        /// cancellation after each, so a cancel that arrives during the second chunk still lets
        /// that chunk be written before the method returns false.
        /// </summary>
        private static bool TransferChunks(
            ITableDumpReader dumpReader,
            ITableDumpWriter dumpWriter,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            int numberOfChunks;
            try
            {
                numberOfChunks = dumpReader.GetNumberOfChunks();
            }
            catch (DatabaseException exception)
            {
                logger.LogError("MoveRemoteTableHere: GetNumberOfChunks() failed. Error : {Exception}", exception);
                return false;
            }

            logger.LogInformation("MoveRemoteTableHere: Start transfering chunks, numberOfChunks: {NumberOfChunks}", numberOfChunks);

            // A count of zero or less skips the loop entirely and reports success with no chunks
            // written.
            while (numberOfChunks > 0)
            {
                IChunk chunk = null;
                try
                {
                    try
                    {
                        chunk = dumpReader.GetNextChunk();
                    }
                    catch (TableDumpReaderException exception)
                    {
                        logger.LogError(
                            "MoveRemoteTableHere: TableDumpReadException received, stop sending chunks. Error : {Excepton}",
                            exception.ToString());
                        return false;
                    }

                    // A null chunk is skipped but still counts toward the total, so the loop ends
                    // after the reported number of reads in any case.
                    if (chunk != null)
                    {
                        try
                        {
                            dumpWriter.PutNextChunk(chunk);
                        }
                        catch (TableDumpWriterException exception)
                        {
                            logger.LogError(
                                "MoveRemoteTableHere: TableDumpReadException received, stop sending chunks. Error : {Exception}",
                                exception);
                            return false;
                        }
                    }
                }
                finally
                {
                    if (chunk != null)
                    {
                        chunk.Dispose();
                        chunk = null;
                    }
                }

                numberOfChunks--;
                // Cancellation is checked only after a chunk has finished, never in the middle of
                // one.
                if (cancellationToken.IsCancellationRequested)
                {
                    logger.LogInformation("MoveRemoteTableHere: Transfer interrupted");
                    return false;
                }
            }

            logger.LogInformation("MoveRemoteTableHere: Completed transfering chunks.");
            return true;
        }

        #region IDisposable Support

        /// <summary>
        /// Makes Dispose idempotent, so the channel is disposed at most once.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The disposing flag is not consulted; the remote channel is released either way and the
        /// field is cleared.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (_channel != null)
                {
                    _channel.Dispose();
                    _channel = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
