/*
 * Test doubles for the Transact server. RecordingLog keeps log messages as level-prefixed lines.
 * InMemoryTransactionStore records each store call as a short text and forwards every added line
 * to live-session listeners. DefinitionLookup answers lookups for a single transaction definition.
 * The pipeline tests read back the recorded lines and calls to check what reached the log and the
 * store, and in what order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Server.Database;
using VideoOS.Transact.Server.Logging;
using VideoOS.Transact.Server.Session;

namespace VideoOS.Tests.Transact
{
    /// <summary>The server's log, kept as lines.</summary>
    internal sealed class RecordingLog : ILog
    {
        /// <summary>
        /// Guarded by a lock on itself, because log calls may come from the pipeline's background
        /// work while a test reads Lines.
        /// </summary>
        private readonly List<string> _lines = new List<string>();

        /// <summary>
        /// Returns a copy taken under the lock, so the caller can enumerate it while logging goes
        /// on.
        /// </summary>
        public string[] Lines { get { lock (_lines) return _lines.ToArray(); } }

        private void Add(string level, string text) { lock (_lines) _lines.Add(level + ": " + text); }
        public void Debug(object origin, string text) => Add("Debug", text);
        /// <summary>
        /// The exception is dropped for debug entries; only the error overload appends its message.
        /// </summary>
        public void Debug(object origin, string text, Exception exception) => Add("Debug", text);
        public void Info(object origin, string text) => Add("Info", text);
        public void Error(object origin, string text) => Add("Error", text);
        public void Error(object origin, string text, Exception exception) => Add("Error", text + " " + exception.Message);
    }

    /// <summary>
    /// Test double of the SQL Server transaction store (SQL Server is not here): it records the calls
    /// and, like DatabaseManager, hands each added line to the live sessions.
    /// </summary>
    internal sealed class InMemoryTransactionStore : IDatabaseManager, ILiveTransactionLineProvider
    {
        /// <summary>
        /// Calls are recorded as "start", "stop", "line &lt;text&gt;" and "source &lt;name&gt;",
        /// which the tests compare as sequences.
        /// </summary>
        public List<string> Calls { get; } = new List<string>();
        public event EventHandler<TransactionLineEventArgs> TransactionLineAdded;

        /// <summary>
        /// Every write goes through this lock on the list itself.
        /// </summary>
        private void Record(string call) { lock (Calls) Calls.Add(call); }

        /// <summary>
        /// Every transaction gets id 1, so the double does not tell transactions apart.
        /// </summary>
        public Task<long> StartTransactionAsync(Guid sourceId, string cameraIds, DateTime? utcCreated) { Record("start"); return Task.FromResult(1L); }
        public Task StopTransactionAsync(Guid sourceId, DateTime? utcEnded) { Record("stop"); return Task.FromResult(0); }

        public void AddTransactionLine(Guid sourceId, string line, DateTime? utcCreated, bool isTransactionStart, bool isTransactionStop)
        {
            Record("line " + line);
            // The event is raised synchronously after recording, with the start and stop flags
            // mapped to IsFirstLine and IsLastLine.
            TransactionLineAdded?.Invoke(this, new TransactionLineEventArgs(sourceId, new TransactionLine { Content = line, IsFirstLine = isTransactionStart, IsLastLine = isTransactionStop }));
        }

        public Task AddOrUpdateSourceAsync(Guid sourceId, string name) { Record("source " + name); return Task.FromResult(0); }
        /// <summary>
        /// DateTime.MinValue accepts a line at any timestamp.
        /// </summary>
        public Task<DateTime> GetMinimalAcceptedTimestampForSourceAsync(Guid sourceId) => Task.FromResult(DateTime.MinValue);
        public void SetSourceRetention(Guid sourceId, TimeSpan retention) { }
        public void SetSourceExpired(Guid sourceId, bool isExpired) { }
        /// <summary>
        /// Reads and initialization throw NotSupportedException, so a test that reaches them fails
        /// instead of getting empty data.
        /// </summary>
        public Task InitAsync(CancellationToken cancellationToken) => throw new NotSupportedException();
        public Task<TransactionLine[]> GetLinesForTransactionAsync(Guid sourceId, long transactionId) => throw new NotSupportedException();
        public Task<TransactionLine[]> GetLinesForSourceByTimeAsync(Guid sourceId, DateTime utcTimestamp, int countBefore, int countAfter) => throw new NotSupportedException();
        public Task<TransactionLine[]> GetLinesForSourceByLineIdAsync(Guid sourceId, long lineId, int countBefore, int countAfter) => throw new NotSupportedException();
        public Task<ExtendedTransactionLine[]> GetTransactionsByFilterAsync(Guid[] sourceIds, DateTime? utcFrom, DateTime? utcTo, string subString, int from, int count, string sortOrder) => throw new NotSupportedException();
        public Task<Tuple<DateTime, DateTime?>> GetTransactionInfoAsync(long transactionId) => throw new NotSupportedException();
        public Task<TransactionInfo[]> GetTransactionsInfoAsync(Guid sourceId, DateTime utcTimestampBegin, DateTime utcTimestampEnd) => throw new NotSupportedException();
        public Task SetSourceDeletedFlagAsync(Guid sourceId) => throw new NotSupportedException();
        /// <summary>
        /// Read locks do nothing, since this double serves no reads.
        /// </summary>
        public void AcquireReadLockFor(Guid sourceId) { }
        public void ReleaseReadLockFor(Guid sourceId) { }
    }

    /// <summary>The configured transaction definitions, as the source looks them up.</summary>
    internal sealed class DefinitionLookup : ITransactDefinitionItemManager
    {
        private readonly TransactDefinitionItem _definition;

        public DefinitionLookup(TransactDefinitionItem definition) { _definition = definition; }

        /// <summary>
        /// Only the one definition's object id finds it; any other id gives null, as for an unknown
        /// definition.
        /// </summary>
        public TransactDefinitionItem GetTransactDefinitionItem(Guid objectId) => _definition.FQID.ObjectId == objectId ? _definition : null;
        public bool IsNameUnique(string definitionName) => throw new NotSupportedException();
        public bool IsNewNameUnique(string definitionName, Guid configId) => throw new NotSupportedException();
        public ISet<string> FindDuplicatedEventNamesInOtherDefinitions(Guid ownerDefinitionId, IEnumerable<string> eventNames) => throw new NotSupportedException();
    }
}
