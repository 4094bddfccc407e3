/*
 * Runs queued tasks one at a time, in FIFO order, on a single thread-pool callback. QueueTask
 * appends under the lock and starts a worker only when none is active. The worker drains the list
 * until it is empty, then clears _delegatesQueuedOrRunning inside the same lock, so a task queued
 * meanwhile starts a new worker. Inline execution is allowed only on a draining worker thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public class SingleAccessTaskScheduler : TaskScheduler
    {
        private readonly LinkedList<Task> _tasks = new LinkedList<Task>();
        private readonly object _tasksLock = new object();

        private void NotifyThreadPoolOfPendingWork()
        {
            ThreadPool.UnsafeQueueUserWorkItem(_ =>
            {
                // Makes the worker thread foreground while draining, so the process does not exit
                // with tasks still pending.
                Thread.CurrentThread.IsBackground = false;
                _currentThreadIsProcessingItems = true;
                try
                {
                    while (true)
                    {
                        Task item;
                        lock (_tasksLock)
                        {
                            if (_tasks.Count == 0)
                            {
                                _delegatesQueuedOrRunning = false;
                                break;
                            }
                            item = _tasks.First.Value;
                            _tasks.RemoveFirst();
                        }
                        // Tasks run outside the lock, so new tasks can be queued while one
                        // executes.
                        TryExecuteTask(item);
                    }
                }
                finally
                {
                    _currentThreadIsProcessingItems = false;
                }
            }, null);
        }
        protected override IEnumerable<Task> GetScheduledTasks()
        {
            bool lockTaken = false;
            try
            {
                // If the lock is busy, NotSupportedException tells the caller the task list cannot
                // be provided right now.
                Monitor.TryEnter(_tasksLock, ref lockTaken);
                if (lockTaken)
                    return _tasks;

                throw new NotSupportedException();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_tasksLock);
                }
            }
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            if (!_currentThreadIsProcessingItems)
            {
                return false;
            }
            // A previously queued task must first be removed from the list, so the worker cannot
            // run it a second time.
            return taskWasPreviouslyQueued ? TryDequeue(task) && TryExecuteTask(task) : TryExecuteTask(task);
        }

        protected override void QueueTask(Task task)
        {
            lock (_tasksLock)
            {
                _tasks.AddLast(task);
                if (!_delegatesQueuedOrRunning)
                {
                    _delegatesQueuedOrRunning = true;
                    NotifyThreadPoolOfPendingWork();
                }
            }
        }

        protected override bool TryDequeue(Task task)
        {
            lock (_tasksLock)
            {
                return _tasks.Remove(task);
            }
        }

        public override int MaximumConcurrencyLevel
        {
            get { return 1; }
        }

        /// <summary>
        /// Static per-thread flag, true on any thread currently draining the queue of any instance
        /// of this class.
        /// </summary>
        [ThreadStatic]
        private static bool _currentThreadIsProcessingItems;
        private bool _delegatesQueuedOrRunning;
    }
}
