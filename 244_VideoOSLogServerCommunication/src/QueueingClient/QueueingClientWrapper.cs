using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.LogServer.Communication.QueueingClient
{
    /// <summary>
    /// Class for retrying service calls using a queue and a loop to empty the queue in the background.
    /// </summary>
    /// <typeparam name="T">Type of service client.</typeparam>
    internal class QueueingClientWrapper<T> : IDisposable where T : ICommunicationObject
    {
        private readonly IClientWrapper<T> _client;
        private readonly ILog _logger;
        private readonly TimeSpan[] _retryDelays;
        private readonly TimeSpan _loopCycleTime;
        private readonly int _maxQueueLength;

        private CancellationTokenSource _cancelTokenSource;
        private Task _task; 
        private object queueLock  = new object();
        private ConcurrentQueue<Entry> _activeQueue = new ConcurrentQueue<Entry>();

        private bool disposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="QueueingClientWrapper{T}"/> class.
        /// </summary>
        /// <param name="client">Wrapped client.</param>
        /// <param name="retryDelays">List of delays between retries after failed attempt.</param>
        /// <param name="loopCycleTime">Time inverval between queue checks.</param>
        /// <param name="maxQueueLength">Max size of the queue.</param>
        /// <param name="logger">Logger instance.</param>
        public QueueingClientWrapper(IClientWrapper<T> client, TimeSpan[] retryDelays, TimeSpan loopCycleTime, int maxQueueLength, ILog logger)
        {
            _client = client;
            _logger = logger;
            _loopCycleTime = loopCycleTime;
            // An empty delay list is replaced by a single delay equal to loopCycleTime, so
            // MaxRetries is never zero. Example: loopCycleTime 5 s with no delays gives { 5 s },
            // which is one retry.
            _retryDelays = retryDelays.Any() ? retryDelays : new[] { _loopCycleTime };
            _maxQueueLength = maxQueueLength;

            _cancelTokenSource = new CancellationTokenSource();
            // The loop starts in the constructor, so every instance polls until Close or Dispose.
            _task = new Task(DoWork, _cancelTokenSource.Token, TaskCreationOptions.LongRunning);
            _task.Start();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueueingClientWrapper{T}"/> class.
        /// Variation of <see cref="QueueingClientWrapper{T}(IClientWrapper{T}, TimeSpan[], TimeSpan, int, ILog)"/> which creates a constant time array for retries.
        /// </summary>
        /// <param name="client">Wrapped client.</param>
        /// <param name="numberOfRetries">Number of retries.</param>
        /// <param name="loopCycleTime">Time inverval between queue checks (also used for retries).</param>
        /// <param name="maxQueueLength">Max size of the queue.</param>
        /// <param name="logger">Logger instance.</param>
        public QueueingClientWrapper(IClientWrapper<T> client, int numberOfRetries, TimeSpan loopCycleTime, int maxQueueLength, ILog logger)
            : this(client, Enumerable.Repeat(loopCycleTime, numberOfRetries).ToArray(), loopCycleTime, maxQueueLength, logger) { }

        /// <summary>
        /// Indicates whether the client is closed.
        /// </summary>
        private bool IsCancelled
        {
            get { return _cancelTokenSource.IsCancellationRequested; }
        }

        /// <summary>
        /// This is passed to Entry.NeedsRetry as the limit and equals the number of configured
        /// delays. For example, { 2 s, 10 s } gives 2.
        /// </summary>
        private int MaxRetries
        {
            get { return _retryDelays.Length; }
        }

        /// <summary>
        /// Call the wrapped client and in the case when the original request fails, try queued requests.
        /// </summary>
        /// <typeparam name="TRes">The underlying service's return type.</typeparam>
        /// <param name="func">Async method of the service client to be called.</param>
        public async Task CallWithRetryAsync<TRes>(Func<T, Task<TRes>> func)
        {
            // After Close the request is dropped with only a warning and no exception, so the
            // caller cannot tell it was lost.
            if (IsCancelled)
            {
                _logger.LogWarning("Client is used after being closed. Requests are thrown away.");
            }
            else
            {
                // Only CommunicationServiceException leads to queueing; any other exception
                // reaches the caller. The result of func is discarded either way.
                try
                {
                    // If there is no call error here, we can freely submit our request and return without enqueueing it.
                    await _client.CallWithRetryAsync(func);
                }
                catch (CommunicationServiceException)
                {
                    // If we get a Communication exception, we assume we need to retry, meaning we add it to the queue and call it within the time defined.
                    _logger.LogDebug("Original request failed. Request is being queued.");
                    // The request is queued as retry 1, so it becomes due after _retryDelays[0]
                    // and runs on a later loop cycle. By then the caller's task has already
                    // completed.
                    ScheduleTask(1, () => _client.CallWithRetryAsync(func));
                }   
            }
        }
        
        /// <summary>
        /// Close the wrapper. Requests made afterwards are discarded.
        /// </summary>
        public void Close()
        {
            // This only signals cancellation. Entries still queued are abandoned, and the inner
            // client is not disposed here.
            _cancelTokenSource.Cancel();
        }

        private async void DoWork()
        {
            while (!IsCancelled)
            {
                try
                {
                    // Cancelling wakes the delay early with OperationCanceledException.
                    // ObjectDisposedException covers a token source already disposed by Dispose.
                    await Task.Delay(_loopCycleTime, _cancelTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                
                // This check is repeated because cancellation can arrive between the end of the
                // delay and this point.
                if (IsCancelled)
                    break;

                ConcurrentQueue<Entry> queuedEntries;

                lock (queueLock)
                {
                    // Save a local reference to the queue and initialize a new one, 
                    // avoiding processing items that are added while the current batch
                    // is being processed
                    queuedEntries = _activeQueue;
                    _activeQueue = new ConcurrentQueue<Entry>();
                }

                while (!IsCancelled)
                {
                    Entry top;
                    if (!queuedEntries.TryDequeue(out top))
                    {
                        break;
                    }

                    if (top.IsFutureWork)
                    {
                        // An entry that is not due yet moves to the new active queue for a later
                        // cycle, where it counts toward _maxQueueLength again.
                        _activeQueue.Enqueue(top);
                        continue;
                    }

                    try
                    {
                        await top.Callback.Invoke();
                    }
                    catch(Exception)
                    {
                        // Any exception counts as a failed attempt here, not only
                        // CommunicationServiceException.
                        if (top.NeedsRetry(MaxRetries))
                        {
                            ScheduleTask(top.NextRetries, top.Callback);
                        }
                        else
                        {
                            _logger.LogWarning("Request being discarded because it reached the maximum retries.");
                        }
                    }
                }
            }
        }

        private void ScheduleTask(int nextRetry, Func<Task> task)
        {
            // After cancellation nothing new is queued, and the request is dropped without a log
            // entry.
            if (IsCancelled)
            {
                return;
            }
            lock (queueLock)
            {
                // This runs under the same lock as the queue swap. Example: with _maxQueueLength
                // 100 and 100 entries queued, the next request is dropped; a limit of 0 drops
                // every request.
                if (this._activeQueue.Count + 1 > _maxQueueLength)
                {  
                    _logger.LogWarning("Request being discarded because queue is full.");
                }
                else
                {
                    // nextRetry is 1-based while the delay array is 0-based, so retry 1 uses
                    // _retryDelays[0].
                    int delayIndex = nextRetry - 1;
                    _activeQueue.Enqueue(new Entry(nextRetry, task, GetDueTime(delayIndex)));
                }
            }
        }

        private DateTime GetDueTime(int retryIndex)
        {
            // An index outside the array makes the entry due immediately. Example: with delays { 2
            // s, 10 s }, retry 3 gives index 2, so the due time is DateTime.Now.
            if (_retryDelays.Length > retryIndex && retryIndex >= 0)
            {
                return DateTime.Now.Add(_retryDelays[retryIndex]);
            }
            return DateTime.Now;
        }
        
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                // Cancel comes first so the loop's pending delay ends. The source is disposed
                // afterwards, which is why DoWork also catches ObjectDisposedException.
                _cancelTokenSource?.Cancel();
                _cancelTokenSource?.Dispose();
                // This waits at most one second for the loop, then disposes the inner client
                // regardless.
                _task.Wait(1000);
                (_client as IDisposable)?.Dispose();
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
