/*
 * Collects outgoing CUDA messages from two sources and hands them over in one batch. Event
 * messages are de-duplicated in memory and persisted through the database manager. State messages
 * are kept in memory while their CudaInfo reports an error. GetMessagesToSend merges both lists
 * and collapses large same-id groups into one summary. It then empties the database and the
 * de-duplication set. A single-permit semaphore serializes these operations, and the cancellation
 * source is cancelled on Dispose so pending waits and database calls stop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.CUDAPlugin.CUDAComm;
using VideoOS.CUDAPlugin.Database;
using VideoOS.CUDAPlugin.Messages;
using VideoOS.CUDAPlugin.Serialization.DTOMessages;
using VideoOS.Platform;
using VideoOS.Utilities.Diagnostics.Logging;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class CudaData : ICudaData
    {
        /// <summary>
        /// One permit, so event updates, state updates and batch retrieval never run at the same
        /// time.
        /// </summary>
        SemaphoreSlim _messageLock = new SemaphoreSlim(1);
        private const int _maxGroupCount = 8;
        /// <summary>
        /// Records events seen since the last batch. Only its keys matter, and the value is always
        /// 1.
        /// </summary>
        ConcurrentDictionary<IMessageWrapper, int> _eventMessages = new ConcurrentDictionary<IMessageWrapper, int>();
        HashSet<IMessageWrapper> _stateMessages = new HashSet<IMessageWrapper>();
        ICUDADatabaseManager _databaseManager;
        VideoOS.Utilities.Diagnostics.Logging.ILogger _logger;
        bool _disposed;
        /// <summary>
        /// Cancelled in Dispose so that awaited semaphore waits and database calls stop.
        /// </summary>
        CancellationTokenSource _cancellationSource = new CancellationTokenSource();
        ICUDASourceMessageFactory _sourceMessageFactory; 
        public ConcurrentDictionary<IMessageWrapper, int> EventMessages => _eventMessages;

        public CudaData(VideoOS.Utilities.Diagnostics.Logging.ILogger logger, ICUDADatabaseManager databaseManager, ICUDASourceMessageFactory sourceMessageFactory)
        {
            _sourceMessageFactory = sourceMessageFactory;
            _logger = logger;
            _databaseManager = databaseManager;
        }

        /// <summary>
        /// Blocks the caller until the async version finishes. The same applies to UpdateState.
        /// </summary>
        public void UpdateEvents(IList<IMessageWrapper> message)
        {
            UpdateEventsAsync(message).Wait();
        }

        public void UpdateState(IMessageWrapper message)
        {
            UpdateStateAsync(message).Wait();
        }

        public async Task UpdateEventsAsync(IEnumerable<IMessageWrapper> messages)
        {
            // A cancelled token throws here, before the try, so the permit is never taken or
            // released.
            await _messageLock.WaitAsync(_cancellationSource.Token);
            try
            {
                try
                {
                    List<IMessageWrapper> newMessages = new List<IMessageWrapper>();
                    foreach (var message in messages)
                    {
                        // TryAdd fails for a message already recorded since the last batch, so
                        // that message is neither re-added nor persisted again.
                        if (_eventMessages.TryAdd(message, 1))
                        {
                            newMessages.Add(message);
                        }
                    }

                    if (newMessages.Count() > 0)
                    {
                        newMessages.ToList().ForEach(f => _eventMessages.TryAdd(f, 1));
                        // Only messages not seen before reach the database.
                        await _databaseManager.AddMessages(newMessages, _cancellationSource.Token);
                    }
                }
                catch (OperationCanceledException)
                {
                    _logger.Log(false, $"CUDAData: Database call '{nameof(_databaseManager.AddMessages)}' was cancelled, closing down");
                }
            }
            finally
            {
                _messageLock.Release();
            }
        }

        public async Task UpdateStateAsync(IMessageWrapper message)
        {
            await _messageLock.WaitAsync(_cancellationSource.Token);
            try
            {
                // An error state adds the message, and anything else removes it. Because the set
                // ignores duplicate adds, a message reported twice is still sent once per batch.
                if (message.CudaInfo != null && message.CudaInfo.Error)
                {
                    _stateMessages.Add(message);
                    _logger.Log(false, string.Format(CultureInfo.InvariantCulture, "Adding CUDA message to be send. MessageId={0} and Source Id = {1}", message.CudaMessageId.ToString(), message.SourceId != null ? message.SourceId.ToString() : ""));
                }
                else
                {
                    _stateMessages.Remove(message);
                    _logger.Log(false, string.Format(CultureInfo.InvariantCulture, "Removing CUDA message from sending. MessageId={0} and Source Id = {1}", message.CudaMessageId.ToString(), message.SourceId != null ? message.SourceId.ToString() : ""));
                }
            }
            finally
            {
                _messageLock.Release();
            }
        }
        public async Task SetTimeInterval(TimeSpan interval)
        {
            // The interval is truncated to whole seconds, so 90.7 s is stored as 90.
            await _databaseManager.UpdateInterval((int)interval.TotalSeconds, _cancellationSource.Token);
        }

        public async Task<List<IMessageWrapper>> GetMessagesToSend()
        {
            // Starts as an empty list, so a cancelled database call yields an empty batch.
            IEnumerable<IMessageWrapper> result = new List<IMessageWrapper>();
            await _messageLock.WaitAsync(_cancellationSource.Token);
            try
            {
                try
                {
                    // State messages come first, followed by the ones stored in the database.
                    List<IMessageWrapper> resultMessages = new List<IMessageWrapper>(_stateMessages);
                    var messages = await _databaseManager.GetMessages(_cancellationSource.Token);
                    if(messages != null)
                        resultMessages.AddRange(messages);

                    // Groups are keyed by message id and server. Each message therefore needs a
                    // non-null SourceId.
                    result = resultMessages.GroupBy(d => new { d.CudaMessageId, d.SourceId.ServerId })
                        .SelectMany(g =>
                        {
                            // Id 1599 is never collapsed. A group of 9 or more with another id
                            // becomes one summary built from its first member when the factory
                            // lists that id; otherwise, and for a group of 8, it is sent as is.
                            if (!g.Key.CudaMessageId.Equals(1599) && g.Count() > _maxGroupCount)
                            {
                                var receiver = _sourceMessageFactory.GetGroupReceiver(g.Key.CudaMessageId, g.First().SourceId);
                                if (receiver == null)
                                    return g.ToList();
                                // The summary copies the first member's CudaInfo and replaces its
                                // text with the group receiver's message.
                                var info = g.First().CudaInfo.Clone() as CUDAInfo;
                                info.Message = receiver.GetMessage();
                                return new List<IMessageWrapper>() { new GroupMessageWrapper(info) };
                            }
                            else
                            {
                                return g.ToList();
                            }
                        }).ToList();


                    // Stored events are removed only after the batch is built. Clearing the set
                    // lets the same events be accepted again. State messages are kept, so an error
                    // is re-sent in every batch until UpdateState clears it.
                    await _databaseManager.DeleteAllMessages(_cancellationSource.Token);
                    _eventMessages.Clear();
                }
                catch (OperationCanceledException)
                {
                    _logger.Log(false, "CUDAData: Database call when getting messages was cancelled, closing down");
                }
            }
            finally
            {
                _messageLock.Release();
            }
            // Distinct and ToList run after the lock is released; the grouping is evaluated
            // inside it.
            return result.Distinct().ToList();
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The semaphore is disposed before the token is cancelled.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_messageLock != null)
                    {
                        _messageLock.Dispose();
                    }
                    if (_cancellationSource != null)
                    {
                        _cancellationSource.Cancel();
                        _cancellationSource.Dispose();
                    }
                    _disposed = true;
                }
            }
        }
    }
}
