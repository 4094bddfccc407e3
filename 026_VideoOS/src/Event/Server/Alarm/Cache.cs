/*
 * Base for write-behind caches: Add queues items from any thread, and one background thread drains
 * them in batches through the subclass's Dequeue and Write. The queue is guarded by _queueLock.
 * Each enqueue fires an event that wakes the worker, which otherwise polls every 100 ms. A
 * performance counter follows the queue size as items are added, drained or dropped. The worker
 * holds on to a failed batch when Write throws RetryException and retries it before taking new
 * items. Start must be called before items are processed, and Close stops the thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.Utils;

namespace VideoOS.Event.Server.Alarm
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    public abstract class Cache<T>
    {
        private bool _run = true;
        private object _queueLock = new object();
        private CacheQueue<T> _items;
        private AutoResetEvent _changedEvent = new AutoResetEvent(false);
        private Thread _addThread;
        private IEnumerable<T> _currentItems;
        private DateTime _criticalLimitLogTime = DateTime.MinValue;
        private readonly TimeSpan _criticalLimitLogInterval = new TimeSpan(0, 30, 0);

        /// <summary>
        /// Above 50,000 queued items an overload error is logged, at most once per 30 minutes.
        /// Above 100,000 the oldest items are discarded until 90,000 remain.
        /// </summary>
        private const int _criticalCacheLimit = 50000;
        private const int _overflowHighCacheLimit = 100000;
        private const int _overflowLowCacheLimit = 90000;

        private VideoOS.EventServer.Common.Domain.Diagnostics.IPerformanceCounter _queueSizeCounter;

        /// <summary>
        /// Wait before retrying a delayed retry. It doubles while below the maximum, so it grows
        /// 500, 1000, … 64000, 128000 ms and then stays there. A successful write sets it back to
        /// 500.
        /// </summary>
        private int _retryTime = 500;
        private int _maxRetryTime = 120000;
        private int _minRetryTime = 500;

        protected abstract string CacheName
        {
            get;
        }
        protected abstract string CacheItemName
        {
            get;
        }
        protected abstract void Write(System.Collections.Generic.IEnumerable<T> items);
        protected abstract T[] Dequeue(CacheQueue<T> cache);

        protected Cache(VideoOS.EventServer.Common.Domain.Diagnostics.IPerformanceCounter queueSizeCounter)
        {
            _items = new CacheQueue<T>();
            _queueSizeCounter = queueSizeCounter;
        }

        public virtual void Start()
        {
            _items.Enqueued += _items_Changed;

            _addThread = new Thread(AddWorkerThread, Central.Util.ThreadConstants.DefaultThreadStackSize);
            _addThread.Name = string.Format(CultureInfo.InvariantCulture, "{0} thread", CacheName);
            _addThread.Start();
        }

        /// <summary>
        /// Runs on the caller's thread. The Enqueued event fires inside the lock, and its handler
        /// only signals the worker.
        /// </summary>
        public void Add(T item)
        {
            lock (_queueLock)
            {
                _items.Enqueue(item);
                _queueSizeCounter.Increment();
            }
        }

        /// <summary>
        /// Gives the worker 3 seconds to leave its loop and aborts it after that. A batch still
        /// being written or retried may be left unwritten.
        /// </summary>
        public virtual void Close()
        {
            _run = false;

            if (_addThread != null)
            {
                if (!_addThread.Join(3000))
                    _addThread.Abort();
            }

            _items.Enqueued -= _items_Changed;
        }

        private void _items_Changed(object sender, EventArgs e)
        {
            _changedEvent.Set();
        }

        private void AddWorkerThread()
        {
            try
            {
                while (_run)
                {
                    if (_currentItems == null) // add new items
                    {
                        lock (_queueLock)
                        {
                            if (_items.Count > 0)
                            {
                                var itemsBefore = _items.Count;
                                // The subclass decides how many items form a batch. The counter is
                                // lowered by the difference in queue length, whatever size the
                                // returned array has.
                                _currentItems = Dequeue(_items);
                                var itemsDequeued = itemsBefore - _items.Count;
                                for (var i = 0; i < itemsDequeued; i++)
                                    _queueSizeCounter.Decrement();

                                if (_items.Count > _criticalCacheLimit)
                                {
                                    if (TimeSpan.FromTicks(DateTime.Now.Ticks - _criticalLimitLogTime.Ticks) > _criticalLimitLogInterval)
                                    {
                                        Loggers.Log.Error(CacheName, string.Format(CultureInfo.InvariantCulture, "{0} reached critical limit - system is overloaded", CacheName));
                                        _criticalLimitLogTime = DateTime.Now;
                                    }
                                    // Drops the oldest items first. For example, 100,005 queued
                                    // items lose 10,005, leaving 90,000.
                                    if (_items.Count > _overflowHighCacheLimit)
                                    {
                                        Loggers.Log.Error(CacheName, string.Format(CultureInfo.InvariantCulture, "{0} reached overflow limit - system is overloaded. {1} items will be removed!", CacheName, (_items.Count - _overflowLowCacheLimit).ToString(CultureInfo.InvariantCulture)));
                                        while (_items.Count > _overflowLowCacheLimit)
                                        {
                                            _items.Dequeue();
                                            _queueSizeCounter.Decrement();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (_currentItems != null)
                    {
                        try
                        {
                            Write(_currentItems);
                            _currentItems = null;
                            _retryTime = _minRetryTime;
                            // After a successful write, the loop goes straight back to dequeue
                            // without waiting, so a backlog drains as fast as Write allows.
                            continue;
                        }
                        catch (RetryException retryEx)
                        {
                            // _currentItems is kept, so the same batch is written again. A delayed
                            // retry backs off first, and any other retry type retries at once.
                            if (retryEx.RType == RetryType.Delayed)
                            {
                                Thread.Sleep(_retryTime);
                                if (_retryTime < _maxRetryTime)
                                    _retryTime *= 2;
                            }
                            continue;
                        }
                        catch (Exception ex)
                        {
                            // Any other failure discards the batch and logs the failure, so one
                            // bad batch does not block the queue.
                            _currentItems = null;
                            string exceptionString = string.Format(CultureInfo.InvariantCulture, "Failed to add {0}. Exception: {1}", CacheItemName, ex.Message);
                            if (ex.InnerException != null)
                                exceptionString = exceptionString + Environment.NewLine + string.Format(CultureInfo.InvariantCulture, "InnerException: {0}", ex.InnerException);

                            Loggers.Log.Error(CacheName, exceptionString, ex);
                            continue;
                        }
                    }
                    // Returns early when an item is enqueued. The 100 ms limit still lets the loop
                    // see _run go false.
                    _changedEvent.WaitOne(100);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Loggers.Log.Error(CacheName, string.Format(CultureInfo.InvariantCulture, "Adding {0} thread stopped. Exception: ", CacheItemName) + ex.Message, ex);
            }
        }
    }
}
