using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.Utilities.BulkProcessing
{
    /// <summary>
    /// Processes queued items on background tasks, at most one batch at a time and at most
    /// maxBulkSize items per batch, in enqueue order.
    /// </summary>
    public class BulkProcessor<T> : IDisposable
    {
        /// <remarks>
        /// The taskFactory is private and read-only as it is not intended for production use.
        /// The TaskFactory code exists to support unit testing with deterministic values that would otherwise be implicit from the order that Task.Run is called. 
        /// Task.Run will be used in implicitly in this production class.
        /// </remarks>
        private readonly ITaskFactory taskFactory = new TaskFactory();

        // Shared data, that are acccessed from multiple threads, must be declared "volatile" to avoid race conditions. Updates may take a lock before updating volatile data. 
        private volatile Boolean isClosing;
        private readonly Object internalSync;

        /// <summary>
        /// Guarded by internalSync, as are isWorkItemRunning and the reset and set of the event.
        /// </summary>
        private Queue<T> pendingWorkItems;
        private bool isWorkItemRunning;
        private System.Threading.ManualResetEvent noWorkItemRunningEvent;
        /// <summary>
        /// With zero or a negative value no items are ever taken, so nothing is processed.
        /// </summary>
        private readonly int maxBulkSize;

        private readonly Action<T[]> processDelegate;
        private readonly Action<Exception, T[]> failedProcessDelegate;

        public BulkProcessor(Action<T[]> processDelegate, int maxBulkSize)
            : this(processDelegate, null, maxBulkSize)
        {
        }

        public BulkProcessor(Action<T[]> processDelegate, Action<Exception, T[]> failedProcessDelegate, int maxBulkSize)
        {
            this.maxBulkSize = maxBulkSize;
            this.processDelegate = processDelegate;
            this.failedProcessDelegate = failedProcessDelegate;

            this.isClosing = false;
            this.internalSync = new Object();

            this.pendingWorkItems = new Queue<T>();

            this.isWorkItemRunning = false;
            // Starts signalled because no batch is running; Close waits on it.
            this.noWorkItemRunningEvent = new System.Threading.ManualResetEvent(true);
        }

        /// <summary>
        /// Constructor taking the TaskFactory, intended for testing.
        /// The public constructor should be left for backward compatibility. 
        /// </summary>
        internal BulkProcessor(Action<T[]> processDelegate, int maxBulkSize, ITaskFactory taskFactory)
            : this(processDelegate, null, maxBulkSize, taskFactory)
        {
        }

        /// <summary>
        /// Constructor taking the TaskFactory.
        /// Same comments as other overload apply. 
        /// </summary>
        internal BulkProcessor(Action<T[]> processDelegate, Action<Exception, T[]> failedProcessDelegate, int maxBulkSize, ITaskFactory taskFactory) 
            : this(processDelegate, failedProcessDelegate, maxBulkSize)
        {
            this.taskFactory = taskFactory;
        }

        public void Close()
        {
            this.isClosing = true;
            // Waits at most 10 seconds for the running batch; items still queued are not processed
            // after closing.
            this.noWorkItemRunningEvent.WaitOne(10000);
        }
        
        public void EnqueueItem(T workItem)
        {
            // Checked again under the lock so an item cannot be accepted after Close has begun.
            if (this.isClosing)
            {
                return;
            }

            lock (this.internalSync)
            {
                if (this.isClosing)
                {
                    return;
                }

                this.pendingWorkItems.Enqueue(workItem);
            }

            EnsureWorkItemProcessing();
        }

        private void EnsureWorkItemProcessing()
        {
            Collection<T> workItems;

            if (this.isClosing)
            {
                return;
            }

            lock (this.internalSync)
            {
                if (this.isClosing)
                {
                    return;
                }

                // Only one batch runs at a time; the running batch calls back here when done to
                // pick up the next.
                if (this.isWorkItemRunning)
                {
                    return;
                }

                int bulkSize = 0;
                workItems = new Collection<T>();
                while (this.pendingWorkItems.Count > 0 && bulkSize < this.maxBulkSize)
                {
                    var item = this.pendingWorkItems.Dequeue();

                    workItems.Add(item);
                    bulkSize++;
                }

                if (bulkSize == 0)
                {
                    return;
                }

                // Flag and event change under the lock before the task starts, so a concurrent
                // call cannot start a second batch.
                this.isWorkItemRunning = true;
                noWorkItemRunningEvent.Reset();
                // The items are copied into a new array before processing, so the delegate never
                // touches the shared queue.
                this.taskFactory.StartTask(()=>this.ProcessWorkItems(workItems.ToArray()));
            }
        }

        private void ProcessWorkItems(T[] workItems)
        {
            try
            {
                this.processDelegate(workItems);
            }
            catch (OutOfMemoryException)
            {
                // Rethrown so out-of-memory is not handed to the failure delegate; the finally
                // block still releases the running flag.
                throw;
            }
            catch (Exception innerException)
            {
                // Without a failure delegate the exception is swallowed and that batch is dropped.
                if (this.failedProcessDelegate != null)
                {
                    this.failedProcessDelegate(innerException, workItems);
                }
            }
            finally
            {
                lock (this.internalSync)
                {
                    this.isWorkItemRunning = false;
                    noWorkItemRunningEvent.Set();
                }

                // Outside the lock, this schedules the next batch if items arrived while this one
                // ran; otherwise the chain stops until the next enqueue.
                EnsureWorkItemProcessing();
            }
        }

        #region "IDisposable Support"

        private Boolean disposedValue;

        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (noWorkItemRunningEvent != null)
                    {
                        // Close after Dispose would fail because the event is set to null here.
                        noWorkItemRunningEvent.Dispose();
                        noWorkItemRunningEvent = null;
                    }
                }
            }

            this.disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion "IDisposable Support"
    }
        
    /// <summary>
    /// The TaskFactory code exists to support unit testing with deterministic values that would otherwise be implicit from the order that Task.Run is called. 
    /// </summary>
    public class TaskFactory : ITaskFactory
    {
        /// <summary>
        /// Execute Task.Run on provided action.  This is the production implementation.  Unit test will provide different implemenation.
        /// </summary>
        public void StartTask(Action action)
        {
            // The task is not observed, so an exception rethrown from processing goes unobserved.
            Task.Run(action);
        }
    }
}
