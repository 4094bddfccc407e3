using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Server.Database;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.Sources
{
    /// <summary>
    /// Takes raw data off the queue and pushes it through a pipeline for extraction and insertion into the database
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Resources are cleaned up elsewhere")]
    internal class RawDataConsumer
    {
        /// <summary>
        /// One slot, so a second Init on the same consumer waits until the earlier Consume loop
        /// releases it.
        /// </summary>
        private readonly SemaphoreSlim _consumeSemaphore = new SemaphoreSlim(1, 1);
        private readonly IDatabaseManager _databaseManager;
        private readonly object _definitionUpdateLock = new object();
        private readonly ILog _log;
        private bool _pipelineRebuildRequired = true;
        private TransactSourceItem _sourceItem;

        private IFragmentSink _head;
        private EventTransformer _eventTransformer;
        private PersistenceTransformer _persistenceTransformer;

        private TransactDefinitionItem _transactionDefinition;
        private bool _definitionValid;

        private CancellationTokenSource _cancellationTokenSource;

        public RawDataConsumer(TransactSourceItem sourceItem, IDatabaseManager databaseManager, ILog log)
        {
            _sourceItem = sourceItem;
            _databaseManager = databaseManager;
            _log = log;
        }

        /// <summary>
        /// Starts consuming data into the pipeline.
        /// </summary>
        /// <param name="rawDataBuffer">A RawDataBuffer to pull raw data from that will be used to fuel the pipeline</param>
        /// <param name="definition">The TransactDefinitionItem to use when building the pipeline</param>
        public void Init(RawDataBuffer rawDataBuffer, TransactDefinitionItem definition)
        {
            if (rawDataBuffer == null)
                throw new ArgumentNullException(nameof(rawDataBuffer));
            if (definition == null)
                throw new ArgumentNullException(nameof(definition));

            _pipelineRebuildRequired = true;
            _transactionDefinition = definition;
            // Validity is computed under the same rules the consume loop checks, so an invalid
            // definition makes the loop wait instead of building a pipeline.
            _definitionValid = IsTransactionDefinitionValid();

            _cancellationTokenSource = new CancellationTokenSource();

            // LongRunning gives the loop its own thread instead of tying up a pool thread.
            Task.Factory.StartNew(() => Consume(rawDataBuffer, _cancellationTokenSource.Token),
                _cancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Closes the consumer and cancels the currently running consumer task.
        /// </summary>
        public void Close()
        {
            if (_cancellationTokenSource != null)
            {
                // Cancellation also ends pending database retries, since the persistence stage
                // uses this token.
                _cancellationTokenSource.Cancel();
                // Dropped so UpdateSourceItem no longer reaches the stopped stage.
                _persistenceTransformer = null;
            }
        }

        public void UpdateTransactionDefinitionItem(TransactDefinitionItem transactionDefinition)
        {
            lock (_definitionUpdateLock)
            {
                // Only changes that alter parsing force a rebuild; event rule changes are pushed
                // to the existing event stage below.
                if (IsPipelineRebuildRequired(_transactionDefinition, transactionDefinition))
                {
                    _pipelineRebuildRequired = true;
                }
                _transactionDefinition = transactionDefinition;
                _definitionValid = IsTransactionDefinitionValid();
            }

            // Update the eventTransformer outside the lock scope, as this method may wait for a read
            // lock on an event rule list that's about to be committed. The EventRulesToCommit method for HostApi
            // may hold a write lock on the list, and HostApi.Close(at the EventRulesToCommit update) may wait for 
            // completion of the EventRulesToCommit method mentioned above, so by moving this call outside the scope of 
            // the definition lock we ensure that Close() is not locked, and we ensure a potential dead-lock is avoided.
            if (_transactionDefinition != null)
                _eventTransformer?.UpdateEventRules(_transactionDefinition.EventRules);
        }

        public void UpdateSourceItem(TransactSourceItem sourceItem)
        {
            _sourceItem = sourceItem;
            _eventTransformer?.UpdateSourceItem(sourceItem);
            _persistenceTransformer?.UpdateSourceItem(sourceItem);
        }
    

        /// <summary>
        /// Rebuilds the pipeline when flagged and the definition is valid, then feeds buffered text
        /// into it until a rebuild is flagged, the definition turns invalid, or cancellation is
        /// requested.
        /// </summary>
        private async Task Consume(RawDataBuffer rawDataBuffer, CancellationToken token)
        {
            // The definition is read under the lock each round so encoding and pipeline stay from
            // the same definition.
            var definition = _transactionDefinition;
            try
            {
                // We can only consume one instance of a source at a time
                await _consumeSemaphore.WaitAsync(token);
                try
                {
                    while (!token.IsCancellationRequested)
                    {
                        lock (_definitionUpdateLock)
                        {
                            definition = _transactionDefinition;
                            
                            // If the pipeline needs rebuilding
                            // This should be the first check when starting the consumer.
                            if (_pipelineRebuildRequired && _definitionValid)
                            {
                                BuildPipeline(definition, token);
                            }
                            // Cleared even when the definition is invalid; a later valid update
                            // with changed parsing sets it again, while a valid one with the same
                            // parsing only revalidates, and ContinueToConsume then proceeds
                            // without a rebuild.
                            _pipelineRebuildRequired = false;
                        }
                        while (ContinueToConsume(token))
                        {
                            // Take more data from the rawDataBuffer as long as cancellation is not requested
                            var parsedData = await rawDataBuffer.TakeAvailableAsText(definition.Encoding, token);                     
                            await _head.TransformFragment(parsedData.Item1, parsedData.Item2);
                        }

                        // Have to wait until we have a valid definition, or cancellation is requested
                        if (ShouldWaitForValidTransactionDefinition(token))
                            await Task.Delay(TimeSpan.FromSeconds(2), token);
                    }
                }
                finally
                {
                    _consumeSemaphore.Release();
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                _log.Error(this, "Unexpected exception caught while consuming transaction data.", e);
            }
        }

        private bool ShouldWaitForValidTransactionDefinition(CancellationToken token)
        {
            lock (_definitionUpdateLock)
            {
                return (!_definitionValid && !token.IsCancellationRequested);
            }
        }

        private bool ContinueToConsume(CancellationToken token)
        {
            lock (_definitionUpdateLock)
            {
                return !_pipelineRebuildRequired && _definitionValid && !token.IsCancellationRequested;
            }
        }

        /// <summary>
        /// Checks the transaction definition this consumer uses for validity.
        /// </summary>
        private bool IsTransactionDefinitionValid()
        {
            // A missing definition is invalid without logging.
            if (_transactionDefinition == null) return false;
            if (string.IsNullOrEmpty(_transactionDefinition.StartPattern))
            {
                _log.Error(this, string.Format(CultureInfo.InvariantCulture,"The transaction definition {0} for source {1} is invalid. It lacks a proper start pattern to find transactions. Transactions will not be read from source",_transactionDefinition.Name, _sourceItem.Name));
                return false;
            }
            // Without a NewLine filter no line would ever end, so nothing would be written.
            if (!_transactionDefinition.Filters.Any(filter => filter.Action == FilterAction.NewLine))
            {
                _log.Error(this, string.Format(CultureInfo.InvariantCulture, "The transaction definition {0} for source {1} is invalid. It lacks a new line filter to define lines. Transactions will not be read from source", _transactionDefinition.Name, _sourceItem.Name));
                return false;
            }
            return true;
        }

        /// <summary>
        /// A change from or to null counts as a change; otherwise encoding, filters in order, match
        /// type and both patterns are compared.
        /// </summary>
        private static bool IsPipelineRebuildRequired(TransactDefinitionItem oldDefinition,
            TransactDefinitionItem newDefinition)
        {
            if (oldDefinition == null)
                return newDefinition != null;
            if (newDefinition == null)
                return true;

            // Check for string encoding changes
            if (!oldDefinition.Encoding.Equals(newDefinition.Encoding))
                return true;

            // Check for changes in the filter list
            if (!oldDefinition.Filters.SequenceEqual((newDefinition.Filters)))
                return true;

            // Check for match type changes
            if (!oldDefinition.MatchType.Equals(newDefinition.MatchType))
                return true;

            // Check for changes in the regular expression pattern
            if (!ArePatternsEquivalent(oldDefinition.StartPattern, newDefinition.StartPattern))
                return true;

            // Check for changes in the regular expression pattern
            return !ArePatternsEquivalent(oldDefinition.StopPattern, newDefinition.StopPattern);
        }

        /// <summary>
        /// Null and empty count as the same pattern; comparison is ordinal and case-sensitive.
        /// </summary>
        private static bool ArePatternsEquivalent(String pattern1, String pattern2)
        {
            if (String.IsNullOrEmpty(pattern1))
            {
                return String.IsNullOrEmpty(pattern2);
            }
            return pattern1.Equals(pattern2);
        }

        /// <summary>
        /// Order matters: filters first set _head, then the event stage hooks onto the last filter,
        /// then persistence hooks onto the event stage.
        /// </summary>
        private void BuildPipeline(TransactDefinitionItem definition, CancellationToken token)
        {
            RemoveOldPipeline();

            if (definition != null)
            {
                // Validity guarantees at least one NewLineAfter filter, so the tail here is not
                // null.
                var filterTail = CreateAndLinkFilters(definition);
                CreateAndLinkEventTransformer(definition, filterTail);
                CreateAndLinkPersistenceTransformer(definition, token);
            }
        }

        private void CreateAndLinkPersistenceTransformer(TransactDefinitionItem definition, CancellationToken token)
        {
            _persistenceTransformer = new PersistenceTransformer(_sourceItem, definition, _databaseManager, _log, token);

            _eventTransformer.SetSink(_persistenceTransformer);
        }

        private void CreateAndLinkEventTransformer(TransactDefinitionItem definition, IFragmentSource filterTail)
        {
            _eventTransformer = new EventTransformer(_sourceItem, definition.EventRules, _log);
            filterTail.SetSink(_eventTransformer);
        }

        private void RemoveOldPipeline()
        {
            _head = null;
        }

        private IFragmentSource CreateAndLinkFilters(TransactDefinitionItem definition)
        {
            IFragmentSource currentFilterTail = null;

            // Filters are chained in list order, so each works on the output of the one before it.
            foreach (var transactFilter in definition.Filters)
            {
                IFragmentSink transformer;
                switch (transactFilter.Action)
                {
                    case FilterAction.Substitute:
                        transformer = new ReplaceTransformer(transactFilter.GetParsedFilterText(definition.Encoding), transactFilter.Substitution);
                        break;
                    case FilterAction.Omit:
                        transformer = new ReplaceTransformer(transactFilter.GetParsedFilterText(definition.Encoding), string.Empty);                        
                        break;
                    case FilterAction.NewLine:
                        transformer = new LineTerminatorTransformer(transactFilter.GetParsedFilterText(definition.Encoding));                        
                        break;
                    default:
                        // An unknown filter action stops the pipeline build with an exception.
                        throw new ArgumentOutOfRangeException(nameof(definition));
                }

                if (currentFilterTail == null)
                    _head = transformer;
                else
                    currentFilterTail.SetSink(transformer);

                // Every filter type created above is both sink and source, so it can link to the
                // next one.
                currentFilterTail = (IFragmentSource)transformer;
            }

            return currentFilterTail;
        }
    }
}
