using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.Server.Database
{
    /// <summary>
    /// Database manager interface for retrieving and storing transaction data.
    /// </summary>
    internal interface IDatabaseManager
    {
        /// <summary>
        /// Sets up the database manager for use, opening connections etc.
        /// </summary>
        /// <param name="cancellationToken">Token used for cancelling task.</param>
        /// <returns>The task handling the action.</returns>
        Task InitAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Starts a new transaction and line about it.
        /// This means that a new data row is added to table Transactions describing the transaction. Also a data
        /// row is added to table TransactionLines containing the cameraIds as text.
        /// </summary>
        /// <param name="sourceId">The source ID the line is from.</param>
        /// <param name="cameraIds">The cameras the line refers to.</param>
        /// <param name="utcCreated">Timestamp for the start, or null if DateTime.UtcNow should be used.</param>
        Task<long> StartTransactionAsync(Guid sourceId, string cameraIds, DateTime? utcCreated);

        /// <summary>
        /// Stops an existing transaction.
        /// This means that a data row is added to table TransactionLines which is an EOL record. In addition the
        /// data row in table Transactions referring to the transaction is updated with the timestamp for when the
        /// transaction was ended.
        /// </summary>
        /// <param name="sourceId">The source ID the line is from.</param>
        /// <param name="utcEnded">Timestamp for the end, or null if DateTime.UtcNow should be used.</param>
        Task StopTransactionAsync(Guid sourceId, DateTime? utcEnded);

        /// <summary>
        /// Adds a new transaction line.
        /// </summary>
        /// <param name="sourceId">The source ID the line is from.</param>
        /// <param name="line">The line text to add.</param>
        /// <param name="utcCreated">Timestamp for the creation, or null if DateTime.UtcNow should be used.</param>
        /// <param name="isTransactionStart">True if 'line' is a start-transaction line, false otherwise.</param>
        /// <param name="isTransactionStop">True if 'line' is a stop-transaction line, false otherwise.</param>
        void AddTransactionLine(Guid sourceId, string line, DateTime? utcCreated, bool isTransactionStart, bool isTransactionStop);

        /// <summary>
        /// Gets transaction lines for the given transaction.
        /// </summary>
        /// <param name="sourceId">The source the transaction is from.</param>
        /// <param name="transactionId">The id of the transaction.</param>
        Task<TransactionLine[]> GetLinesForTransactionAsync(Guid sourceId, long transactionId);

        /// <summary>
        /// Gets transaction lines overlapping the given timestamp.
        /// </summary>
        /// <param name="sourceId">The source the transaction is from.</param>
        /// <param name="utcTimestamp">The timestamp.</param>
        /// <param name="countBefore">The maximum number of lines to return that are before the line closest to 'utcTimestamp'</param>
        /// <param name="countAfter">The maximum number of lines to return are after the line closest to 'utcTimestamp'</param>
        Task<TransactionLine[]> GetLinesForSourceByTimeAsync(Guid sourceId, DateTime utcTimestamp, int countBefore, int countAfter);

        /// <summary>
        /// Gets transactions lines overlapping the given line id.
        /// </summary>
        /// <param name="sourceId">The source of the line.</param>
        /// <param name="lineId">The line id to overlap against.</param>
        /// <param name="countBefore">The maximum number of lines before the given line id to return.</param>
        /// <param name="countAfter">The maximum number of lines after the given line id to return.</param>
        Task<TransactionLine[]> GetLinesForSourceByLineIdAsync(Guid sourceId, long lineId, int countBefore, int countAfter);

        /// <summary>
        /// Gets the transaction lines matching the given selection criteria. One specified transaction
        /// per line is returned, sorted by timestamp in either descending or ascending order.
        /// </summary>
        /// <param name="sourceIds">The requested sources. If empty all sources are included in the query.</param>
        /// <param name="utcFrom">The beginning timestamp of the requested timespan. 
        /// If null the beginning of UtcTinestampEnd is used.</param>
        /// <param name="utcTo">The ending timestamp of the requested timespan.
        /// If null the current time is used.</param>
        /// <param name="subString">The item text to search for.
        /// For every line in the returned data that matches the text contains all lines of the 
        /// transaction the matching line is in, and not just the matching line.
        /// If null or empty any item text will match (and thus this argument will have no effect).</param>
        /// <param name="from">The first line number to return for each transaction.</param>
        /// <param name="count">The maximum number of lines to return for each transaction.</param>
        /// <param name="sortOrder">Sorting order of the lines in the returned result sets inside each transaction.</param>
        Task<ExtendedTransactionLine[]> GetTransactionsByFilterAsync(Guid[] sourceIds, DateTime? utcFrom, DateTime? utcTo, string subString,
            int from, int count, string sortOrder);

        /// <summary>
        /// Gets the timespan covered by the given transaction.
        /// </summary>
        /// <param name="transactionId">The id of the transaction.</param>
        Task<Tuple<DateTime, DateTime?>> GetTransactionInfoAsync(long transactionId);

        /// <summary>
        /// Gets information about the transactions in the given time interval.
        /// </summary>
        /// <param name="sourceId">The id of the source the transactions are from.</param>
        /// <param name="utcTimestampBegin">The beginning timestamp - inclusive.</param>
        /// <param name="utcTimestampEnd">The ending timestamp - inclusive.</param>
        Task<TransactionInfo[]> GetTransactionsInfoAsync(Guid sourceId, DateTime utcTimestampBegin, DateTime utcTimestampEnd);

        /// <summary>
        /// Adds a new data source, or updates an existing one.
        /// </summary>
        /// <param name="sourceId">The id of the source to add or update.</param>
        /// <param name="name">The name to assign to the source.</param>
        Task AddOrUpdateSourceAsync(Guid sourceId, string name);

        /// <summary>
        /// Sets the deletion flag on a source; meaning that the source is soft deleted from the system.
        /// </summary>
        /// <param name="sourceId">The source to set the flag for.</param>
        Task SetSourceDeletedFlagAsync(Guid sourceId);

        /// <summary>
        /// Acquires a read lock, meaning none can delete data for the given source until you release the lock.
        /// If allowed it will enable prevention of deletion during transaction creation and similar.
        /// </summary>
        /// <param name="sourceId">The source to lock.</param>
        void AcquireReadLockFor(Guid sourceId);

        /// <summary>
        /// Returns the minimal accepted start-time for a transaction of a given source. If for example
        /// transactions from weeks ago is allowed to be deleted the value will be truncated to fit that.
        /// </summary>
        /// <param name="sourceId">The source of the transaction.</param>
        /// <returns>The earliest start date allowed for a transaction.</returns>
        Task<DateTime> GetMinimalAcceptedTimestampForSourceAsync(Guid sourceId);

        /// <summary>
        /// Releases a lock previously acquired with AcquireReadLockFor.
        /// </summary>
        /// <param name="sourceId">The source to unlock.</param>
        void ReleaseReadLockFor(Guid sourceId);

        /// <summary>
        /// Sets the new retention fro a given source.
        /// </summary>
        /// <param name="sourceId">The source ID to update.</param>
        /// <param name="retention">The retention value to use.</param>
        void SetSourceRetention(Guid sourceId, TimeSpan retention);

        /// <summary>
        /// Updates the 'IsExpired' flag for a given source. This is used to avoid trying to delete the same source
        /// over and over, and hence is basically to be seen as a performance improvement to the delete process.
        /// </summary>
        /// <param name="sourceId">The source to update.</param>
        /// <param name="isExpired">The new value for isExpired.</param>
        void SetSourceExpired(Guid sourceId, bool isExpired);
    }
}
