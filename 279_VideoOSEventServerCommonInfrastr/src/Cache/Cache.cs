/*
 * Buffers items added from any thread in a queue and writes them in batches on one background
 * thread, while subclasses decide how a batch is taken and how it is written. Add enqueues under
 * _queueLock, the queue's Enqueued event wakes the writer, and DequeueAndWrite hands each batch to
 * Write, retrying it on RetryException. Start must run before anything is written, and Close stops
 * the thread. A performance counter tracks the queued count, and an oversized backlog is logged
 * and trimmed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Repository.Exceptions;
using Microsoft.Extensions.Logging;

namespace VideoOS.EventServer.Common.Infrastructure.Cache
{
    public abstract class Cache<T> : IDisposable
    {
        readonly CacheQueue<T> _items;
        Thread _addThread;
        volatile bool _run = true;
        /// <summary>
        /// Guards _items, which both Add and the writer thread touch; _currentItems is read and
        /// written only on the writer thread.
        /// </summary>
        readonly object _queueLock = new object();
        readonly AutoResetEvent _changedEvent = new AutoResetEvent(false);
        IEnumerable<T> _currentItems;

        /// <summary>
        /// Above 50000 queued items a critical error is logged, and above 100000 the oldest items
        /// are dropped until 90000 remain.
        /// </summary>
        const int _criticalCacheLimit = 50000;
        const int _overflowHighCacheLimit = 100000;
        const int _overflowLowCacheLimit = 90000;

        DateTime _criticalLimitLogTime = DateTime.MinValue;
        readonly TimeSpan _criticalLimitLogInterval = new TimeSpan(0, 30, 0);

        /// <summary>
        /// Sleep before retrying a delayed write; it starts at 500 ms and doubles while below
        /// 120000, so the waits run 500, 1000, ... 64000 and then stay at 128000.
        /// </summary>
        int _retryTime = 500;
        readonly int _maxRetryTime = 120 * 1000; //120 seconds
        readonly int _minRetryTime = 500; //0.5 second

        readonly IPerformanceCounter _queueSizeCounter;

        readonly ILogger _logger;

        protected Cache(IPerformanceCounter queueSizeCounter, ILogger logger)
        {
            _items = new CacheQueue<T>();
            _queueSizeCounter = queueSizeCounter;
            _logger = logger;
        }

        public virtual void Start()
        {
            // Without this subscription the writer is not woken by Enqueue and only finds new
            // items through its 100 ms wait timeout.
            _items.Enqueued += _items_Changed;
            _addThread = new Thread(DequeueAndWrite, ThreadConstants.DefaultThreadStackSize)
            {
                Name = string.Format(CultureInfo.InvariantCulture, "{0} thread", CacheName)
            };
            _addThread.Start();
        }

        public void Add(T item)
        {
            lock (_queueLock)
            {
                _items.Enqueue(item);
                _queueSizeCounter.Increment();
            }
        }

        protected abstract string CacheName { get; }

        protected abstract string CacheItemName { get; }

        public virtual void Close()
        {
            // The loop checks _run once per pass, so a thread still busy after 3 seconds, for
            // example sleeping in a retry back-off, is aborted.
            _run = false;
            if (_addThread != null)
                if (!_addThread.Join(3000))
                    _addThread.Abort();
            _items.Enqueued -= _items_Changed;
        }

        void _items_Changed(object sender, EventArgs e)
        {
            _changedEvent.Set();
        }

        void DequeueAndWrite()
        {
            try
            {
                while (_run)
                {
                    //if dequeuing old items collection - try with those first
                    if (_currentItems == null)
                    {
                        lock (_queueLock)
                        {
                            if (_items.Count > 0)
                            {
                                // Dequeue may take only part of the queue, so the counter is
                                // decremented once per removed item; for example, with 10 queued
                                // and 4 taken, 6 remain and the loop runs 4 times.
                                var counter = _items.Count;
                                _currentItems = Dequeue(_items);

                                for (var i = 0; i < counter - _items.Count; i++)
                                    _queueSizeCounter.Decrement();

                                if (_items.Count > _criticalCacheLimit)
                                {
                                    // Logged at most once per 30 minutes while the backlog stays
                                    // above the critical limit.
                                    if (TimeSpan.FromTicks(DateTime.Now.Ticks - _criticalLimitLogTime.Ticks) > _criticalLimitLogInterval)
                                    {
                                        _logger.LogError(CacheName, string.Format(CultureInfo.InvariantCulture, "{0} reached critical limit - system is overloaded",
                                            CacheName));
                                        _criticalLimitLogTime = DateTime.Now;
                                    }
                                    if (_items.Count > _overflowHighCacheLimit)
                                    {
                                        _logger.LogError(CacheName, string.Format(CultureInfo.InvariantCulture, "{0} reached overflow limit - system is overloaded. {1} items will be removed!",
                                            CacheName, (_items.Count - _overflowLowCacheLimit).ToString(CultureInfo.InvariantCulture)));
                                        // Removes items from the head, so the oldest unwritten
                                        // items are lost; for example, 100500 queued drops 10500.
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
                            // Cleared only after a successful write, so the same batch is retried
                            // until Write stops throwing RetryException.
                            _currentItems = null;
                            _retryTime = _minRetryTime;//reset the sleep to default value for next write
                        }
                        catch (RetryException e)
                        {
                            // A non-delayed RetryException retries the batch on the next pass
                            // without sleeping.
                            if (e.RType == RetryType.Delayed)
                            {
                                Thread.Sleep(_retryTime);
                                if (_retryTime < _maxRetryTime)
                                    _retryTime *= 2;//double the sleep time to pass some time for connection got back alive before we actually try again to write only on delayed writes.
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other failure drops the batch after logging it, so the loop
                            // moves on to newer items.
                            _currentItems = null;
                            var exc = string.Format(CultureInfo.InvariantCulture, "Failed to add {0}. Exception: {1}", CacheItemName, ex.Message);
                            if (ex.InnerException != null)
                                exc = exc + Environment.NewLine + string.Format(CultureInfo.InvariantCulture, "InnerException: {0}", ex.InnerException);
                            _logger.LogError(CacheName, exc, ex);
                        }
                    }
                    else
                        _changedEvent.WaitOne(100);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Any exception that escapes the loop ends the writer thread for good, and it is
                // logged here.
                _logger.LogError(CacheName, string.Format(CultureInfo.InvariantCulture, "Adding {0} thread stopped. Exception: ", CacheItemName) + ex.Message, ex);
            }
        }

        protected abstract void Write(IEnumerable<T> items);

        /// <summary>
        /// Called while _queueLock is held; the counter update counts how far the queue shrank
        /// during this call.
        /// </summary>
        protected abstract T[] Dequeue(CacheQueue<T> cache);

        /// <summary>
        /// Releases the wait handle; the writer thread is stopped by Close, not here.
        /// </summary>
        public virtual void Dispose()
        {
            _changedEvent?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
