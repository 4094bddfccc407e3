/*
 * Runs commands one at a time in arrival order. Process wraps its arguments in a WorkItem and
 * enqueues it under internalSync. EnsureWorkItemProcessing starts the head item on a Task.Run task
 * only when no item is running. Each item's finally block clears the running flag and calls
 * EnsureWorkItemProcessing again, which pulls the next item. noWorkItemRunningEvent is reset while
 * an item runs and set between items, so Close can wait on it once isClosing stops new items from
 * starting.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    internal class QueuedCommandExecutor : ICommandExecutor, IDisposable
    {
        #region Inner Class - WorkItem

        private class WorkItem
        {
            public CommandBase Command { get; private set; }
            public object State { get; private set; }
            public ICommandHandler CommandHandler { get; private set; }
            public IResponseSink ResponseSink { get; private set; }


            public WorkItem(CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink)
            {
                Command = command;
                State = state;
                CommandHandler = commandHandler;
                ResponseSink = responseSink;
            }
        }

        #endregion

        #region Members - Private

        /// <summary>
        /// Volatile so the unlocked early checks see a Close made on another thread. Each check is
        /// repeated under internalSync before the queue is touched.
        /// </summary>
        private volatile bool isClosing;
        private object internalSync;
        private Queue<WorkItem> pendingWorkItems;
        /// <summary>
        /// Guarded by internalSync. It is true from dequeue until the item's finally block, which
        /// keeps two items from running at once.
        /// </summary>
        private bool isWorkItemRunning;
        private ManualResetEvent noWorkItemRunningEvent;

        private bool disposedValue = false; // To detect redundant calls

        #endregion

        #region Constructor, Destructor

        public QueuedCommandExecutor()
        {
            isClosing = false;
            internalSync = new object();
            pendingWorkItems = new Queue<WorkItem>();
            isWorkItemRunning = false;
            noWorkItemRunningEvent = new ManualResetEvent(true);
        }

        #endregion

        #region IDisposable

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if(! (noWorkItemRunningEvent is null))
                    {
                        noWorkItemRunningEvent.Dispose();
                        noWorkItemRunningEvent = null;
                    }
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods - Internal

        public void Close(TimeSpan timeout)
        {
            isClosing = true;
            // Once isClosing is set, no queued item is started. This therefore waits at most
            // timeout for the item already running, and returns either way.
            noWorkItemRunningEvent.WaitOne(timeout, false);
        }

        public void Process(CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink)
        {
            if (isClosing == true)
            {
                return;
            }

            WorkItem workItem = new WorkItem(command, state, commandHandler, responseSink);
            lock (internalSync)
            {
                // Checked again under the lock, because Close may have set the flag between the
                // first check and taking the lock.
                if (isClosing == true)
                {
                    return;
                }
                pendingWorkItems.Enqueue(workItem);
            }
            EnsureWorkItemProcessing();
        }

        #endregion

        #region Methods - Private

        public void EnsureWorkItemProcessing()
        {
            if (isClosing == true)
            {
                return;
            }

            lock (internalSync)
            {
                if (isClosing == true)
                {
                    return;
                }
                if (isWorkItemRunning == true)
                {
                    return;
                }
                if (pendingWorkItems.Count > 0)
                {
                    // Example: A, B and C arrive together. A is dequeued and started here while B
                    // and C wait. When A's finally block runs, its call back into this method
                    // dequeues B.
                    WorkItem workItem = pendingWorkItems.Dequeue();
                    isWorkItemRunning = true;
                    // Reset inside the same lock that sets isWorkItemRunning, so the flag and the
                    // event change together.
                    noWorkItemRunningEvent.Reset();

                    var task = Task.Run(() => ProcessWorkItem(workItem));
                }
            }
        }

        private void ProcessWorkItem(WorkItem workItem)
        {
            try
            {
                workItem.CommandHandler.Execute(workItem.Command, workItem.State, workItem.ResponseSink);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                CommandProcessor.LogUnhandledCommandHandlerException(workItem.Command, e);
                workItem.ResponseSink.AddResponse(new ExceptionResponse(e));
            }
            finally
            {
                // The flag is cleared and the event set before the next item is looked for. So
                // even the rethrown OutOfMemoryException path releases a waiting Close and lets
                // the queue move on.
                lock (internalSync)
                {
                    isWorkItemRunning = false;
                    noWorkItemRunningEvent.Set();
                }
                EnsureWorkItemProcessing();
            }
        }

        #endregion
    }
}
