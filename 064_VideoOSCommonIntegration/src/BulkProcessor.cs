using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace VideoOS.Common.Integration
{
      /// <summary>
    /// Performs work times with a configurable number of items in bulk
    /// </summary>    
    public class BulkProcessor<T> : IDisposable
    {
        /// <summary>
        /// Production code starts work through Task.Run; the internal constructors swap this for a
        /// factory that can run tasks in another way.
        /// </summary>
        private readonly ITaskFactory taskFactory = new TaskFactory();
        /// <summary>
        /// This is volatile so the check at the top of EnqueueItem sees Close without taking the
        /// lock; the check is repeated inside the lock.
        /// </summary>
        private volatile bool isClosing;
        private object internalSync;
        private Queue<T> pendingWorkItems;
        /// <summary>
        /// When this is true, exactly one batch task is in flight, and noWorkItemRunningEvent is
        /// reset. Both are changed only under internalSync.
        /// </summary>
        private bool isWorkItemRunning;
        private ManualResetEvent noWorkItemRunningEvent;
        private int maxBulkSize;
        private Action<T[]> processDelegate;
        private Action<Exception, T[]> failedProcessDelegate;

        /// <summary>
        /// This overload has no failure callback, so an exception thrown by processDelegate is
        /// swallowed and that batch is dropped.
        /// </summary>
        public BulkProcessor(Action<T[]> processDelegate, int maxBulkSize)
            : this(processDelegate, null, maxBulkSize)
        { }


        /// <summary>
        /// Initializes a new instance of the <see cref="BulkProcessor{T}"/> class.
        /// </summary>
        public BulkProcessor(Action<T[]> processDelegate, Action<Exception, T[]> failedProcessDelegate,int maxBulkSize)
        {
            this.maxBulkSize = maxBulkSize;
            this.processDelegate = processDelegate;
            this.failedProcessDelegate = failedProcessDelegate;

            this.isClosing = false;
            this.internalSync = new object();
            this.pendingWorkItems = new Queue<T>();
            this.isWorkItemRunning = false;

            // The event starts signalled, so Close returns at once when nothing has ever been
            // queued.
            this.noWorkItemRunningEvent = new ManualResetEvent(true);
        }

        internal BulkProcessor(Action<T[]> processDelegate, int maxBulkSize, ITaskFactory taskFactory)
            : this(processDelegate, null, maxBulkSize, taskFactory) { }

        /// <summary>
        /// This chains to the public constructor first, then replaces the default task factory.
        /// </summary>
        internal BulkProcessor(Action<T[]> processDelegate, Action<Exception, T[]> failedProcessDelegate, int maxBulkSize, ITaskFactory taskFactory)
            : this(processDelegate, failedProcessDelegate, maxBulkSize)
        {
            this.taskFactory = taskFactory;
        }

        /// <summary>
        /// Stops processing work items and waits for the current work item to finish.
        /// </summary>
        public void Close()
        {
            //Stopping any more work items to be added
            this.isClosing = true;

            // Wait for the work items to stop
            this.noWorkItemRunningEvent.WaitOne(10000, false);
        }

        /// <summary>
        /// Enqueues a new work item to be processed
        /// </summary>
        /// <param name="workItem">The new work item.</param>
        public void EnqueueItem(T workItem)
        {
            // Queue up the item so it can be processed
            // We do this seperately from the EnsureWorkItemProcessing
            // to guarantee that the queueing itself before processing begins

            if (this.isClosing) return;

            // The second isClosing check under the lock stops an item from being queued after
            // Close has set the flag, except for a caller that was already inside.
            lock (internalSync)
            {
                if (this.isClosing) return;

                pendingWorkItems.Enqueue(workItem);
            }

            // This is called outside the lock, so the enqueue and the scheduling step each take
            // internalSync separately.
            EnsureWorkItemProcessing();
        }

        /// <summary>
        /// Ensures the work item processing.
        /// </summary>
        private void EnsureWorkItemProcessing()
        {
            if (this.isClosing) return;

            // Use a lock to ensure that there is only one thread
            // processing work items at any time.
            lock (internalSync)
            {
                // Need to check inside the lock to prevent
                // multiple threads getting past the wait
                if (this.isClosing) return;

                // Avoid the overhead of the task by return here
                // as the work item probably is already being run
                // and no need to pick the new work item
                if (isWorkItemRunning)
                {
                    // The running task calls EnsureWorkItemProcessing again in its finally block
                    // and will pick up the items queued here.
                    return;
                }

                // A batch takes at most maxBulkSize items in FIFO order. For example, with 25
                // pending and maxBulkSize 10, the batches are 10, 10 and 5. A maxBulkSize of zero
                // or less never dequeues anything.
                int count = 0;
                Collection<T> workItems = new Collection<T>();
                while (pendingWorkItems.Count > 0 && (count < maxBulkSize))
                {
                    var workItem = pendingWorkItems.Dequeue();
                    workItems.Add(workItem);
                    count++;
                }

                // Check whether there was any work items to do in the first place
                if (count != 0)
                {
                    // Notify any waiting threads that there is work in progress
                    // So close blocks until the processing ends
                    isWorkItemRunning = true;
                    // Reset happens under the lock, together with setting the flag, so Close
                    // cannot see the event signalled while a batch is starting.
                    noWorkItemRunningEvent.Reset();

                    // Start a new task to perform the actual processing
                    // So this thread can exit the processing monitor queue
                    // while new items are queued
                    taskFactory.StartTask(
                        () => ProcessWorkItems(workItems.ToArray())
                    );
                }

            }
    }
        /// <summary>
        /// Processes the work items
        /// </summary>
        private void ProcessWorkItems(T[] workItems)
        {
            try
            {
                // Send off to the delegate
                processDelegate(workItems);
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown on the task thread. It skips the failure
                // callback but still runs the finally block.
                throw;
            }
            catch (Exception ex)
            {
                // Other exceptions go to the failure callback together with the batch that failed.
                // With no callback, they are dropped.
                if (failedProcessDelegate != null)
                    failedProcessDelegate(ex, workItems);
            }
            finally
            {
                // The flag is cleared and the event set before the next batch is scheduled.
                // Otherwise EnsureWorkItemProcessing would return early and items would stay in
                // the queue.
                lock (internalSync)
                {
                    isWorkItemRunning = false;
                    noWorkItemRunningEvent.Set();
                }
                //Process next set of work items if any
                EnsureWorkItemProcessing();
            }
        }

        #region IDisposable Pattern

        private bool disposedValue = false;        // To detect redundant calls

       protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (noWorkItemRunningEvent != null)
                    {
                        // Dispose does not wait for a running batch. A task that finishes later
                        // still calls Set on this field.
                        noWorkItemRunningEvent.Dispose();
                        noWorkItemRunningEvent = null;
                    }
                }

                this.disposedValue = true;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Stops processing and disposes all resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}
