/*
 * Collects the text fragments of one line into a buffer and, when the line ends, decides with a
 * TransactionDelimiter (built from the definition's match type and start and stop patterns)
 * whether the line opens or closes a transaction. It then writes start, line and stop records
 * through IDatabaseManager. A flag carries whether a transaction is open from one line to the
 * next, and lines that arrive while none is open and that don't match the start pattern are never
 * written. Every database call goes through WriteWithRetry, which backs off until success or
 * cancellation and, for one SQL error number, re-adds the source record before trying again.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Server.Database;
using VideoOS.Transact.Server.Database.Exceptions;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.Sources
{
    internal class PersistenceTransformer : IFragmentSink
    {
        private static readonly Task CompletedTask = Task.FromResult(true);
        /// <summary>
        /// 2^14 = 16384 characters, the most text kept for one line.
        /// </summary>
        private static readonly int MaxFragmentSize = (int)Math.Pow(2, 14);
        /// <summary>
        /// Holds the current, not yet terminated line; TransformFragment appends to it and
        /// TerminateLine empties it.
        /// </summary>
        private readonly StringBuilder _buffer = new StringBuilder();
        private readonly IDatabaseManager _databaseManager;
        private readonly ILog _log;

        private readonly TransactionDelimiter _transactionDelimiter;
        private readonly CancellationToken _cancellationToken;
        private bool _transactionStarted;
        private TransactSourceItem _sourceItem;
        public PersistenceTransformer(TransactSourceItem sourceItem, TransactDefinitionItem transactDefinition,
            IDatabaseManager databaseManager, ILog log, CancellationToken cancellationToken)
        {
            if (sourceItem == null)
                throw new ArgumentNullException(nameof(sourceItem));
            if (transactDefinition == null)
                throw new ArgumentNullException(nameof(transactDefinition));
            if (databaseManager == null)
                throw new ArgumentNullException(nameof(databaseManager));
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            _sourceItem = sourceItem;
            _databaseManager = databaseManager;
            _log = log;
            _cancellationToken = cancellationToken;

            _transactionDelimiter = new TransactionDelimiter(transactDefinition.MatchType,
                                                                transactDefinition.StartPattern,
                                                                transactDefinition.StopPattern);
            _transactionStarted = false;
        }

        /// <summary>
        /// Later writes see the new item, because SourceId and Name read _sourceItem each time they
        /// are used, including inside pending retry lambdas.
        /// </summary>
        public void UpdateSourceItem(TransactSourceItem sourceItem)
        {
            _sourceItem = sourceItem;
        }
        private Guid SourceId => _sourceItem.FQID.ObjectId;
        private string Name => _sourceItem.Name;

        /// <summary>
        /// The timestamp is ignored here; the line is stamped with the time passed to
        /// TerminateLine.
        /// </summary>
        public Task TransformFragment(StringBuilder fragment, DateTime timestampUtc)
        {
            // No need to process the potentially big fragment any further, since we just append it to the buffer
            _buffer.Append(fragment.ToString());
            // Limit the buffer size to prevent filling up large amounts of memory
            if (_buffer.Length > MaxFragmentSize)
                _buffer.Remove(0, _buffer.Length - MaxFragmentSize);

            return CompletedTask;
        }

        /// <summary>
        /// The whole buffer is treated as one line; if the write throws, the clear below is skipped
        /// and the text stays buffered.
        /// </summary>
        public async Task TerminateLine(DateTime timestampUtc)
        {
            await AttemptWriteRawData(_buffer.ToString(), timestampUtc);
            _buffer.Clear();
        }

        /// <summary>
        /// Start match: a transaction record is opened and the line is flagged as its start. Stop
        /// match: the line is flagged as the end and the transaction is stopped. Both can hold for
        /// one line, which then opens and closes a transaction by itself.
        /// </summary>
        private async Task AttemptWriteRawData(string line, DateTime timestampUtc)
        {
            var isTransactionStart = _transactionDelimiter.LineIsTransactionStart(line);
            var isTransactionStop = _transactionDelimiter.LineIsTransactionStop(line);

            // A start line while a transaction is already open begins a new transaction without a
            // stop record for the old one.
            if (_transactionStarted)
            {
                if (isTransactionStart)
                {
                    // AddTransactionLine is synchronous, so it is wrapped in Task.Run to give
                    // WriteWithRetry a Task; the other three calls are already async.
                    await WriteWithRetry(() => _databaseManager.StartTransactionAsync(SourceId, _sourceItem.RelatedCamerasSerialized, (DateTime?)timestampUtc));
                    await WriteWithRetry(() =>
                                             Task.Run(() => _databaseManager.AddTransactionLine(SourceId, line, (DateTime?)timestampUtc, true, isTransactionStop), _cancellationToken));
                    if (isTransactionStop)
                    {
                        await WriteWithRetry(() => _databaseManager.StopTransactionAsync(SourceId, timestampUtc));
                        _transactionStarted = false;
                    }
                }
                else
                {
                    if (isTransactionStop)
                    {
                        await WriteWithRetry(() =>
                                 Task.Run(() => _databaseManager.AddTransactionLine(SourceId, line,
                                                                                 (DateTime?)timestampUtc, false
                                                                                 , true), _cancellationToken));

                        await WriteWithRetry(() => _databaseManager.StopTransactionAsync(SourceId, timestampUtc));
                        _transactionStarted = false;
                    }
                    else
                    {
                        await WriteWithRetry(() =>
                                 Task.Run(() => _databaseManager.AddTransactionLine(SourceId, line,
                                                                                 (DateTime?)timestampUtc, false, false), _cancellationToken));
                    }
                }
            }
            else
            {
                // With no open transaction, only a start line is stored; any other line, even one
                // matching the stop pattern, is discarded.
                if (isTransactionStart)
                {
                    await WriteWithRetry(() => _databaseManager.StartTransactionAsync(SourceId, _sourceItem.RelatedCamerasSerialized, (DateTime?)timestampUtc));

                    await WriteWithRetry(() =>
                                             Task.Run(() => _databaseManager.AddTransactionLine(SourceId, line, (DateTime?)timestampUtc, true, isTransactionStop), _cancellationToken));
                    // The flag is set only after both writes return, and the block below clears it
                    // again for a line that also matches stop.
                    _transactionStarted = true;

                    if (isTransactionStop)
                    {
                        await WriteWithRetry(() => _databaseManager.StopTransactionAsync(SourceId, timestampUtc));
                        _transactionStarted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Waits 1, 2, 4, 8, 16 seconds, then 30 seconds for every further retry. If the token is
        /// already cancelled, call is never run; once cancelled during a wait, Task.Delay throws
        /// OperationCanceledException to the caller. Exceptions other than DatabaseException are
        /// not caught and end the loop.
        /// </summary>
        private async Task WriteWithRetry(Func<Task> call)
        {
            var delaySeconds = 1;

            while (!_cancellationToken.IsCancellationRequested)
            {
                bool addSourceAndRetry;
                try
                {
                    await call();
                    break;
                }
                catch (DatabaseException exception)
                {
                    var sqlException = exception.InnerException as SqlException;

                    // Only this error number leads to the source being added; any other
                    // DatabaseException just waits and retries.
                    addSourceAndRetry = sqlException != null && sqlException.Number == 547;
                }

                if (addSourceAndRetry)
                {
                    _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Adding potentially missing source {0} with ID {1}",
                                      Name, SourceId));

                    // The source is added or updated and call is retried immediately; if either
                    // fails with DatabaseException, the loop falls through to the delay and tries
                    // again.
                    try
                    {
                        await _databaseManager.AddOrUpdateSourceAsync(SourceId, Name);

                        await call();
                        _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error handled: Added source {0} with ID {1} and wrote previously failed transaction to database",
                                          Name, SourceId));
                        break;
                    }
                    catch (DatabaseException)
                    {
                    }
                }

                await Task.Delay(TimeSpan.FromSeconds(delaySeconds), _cancellationToken);
                delaySeconds = Math.Min(2 * delaySeconds, 30);
            }
        }
    }
}
