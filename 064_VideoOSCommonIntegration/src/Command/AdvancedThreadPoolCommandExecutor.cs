/*
 * Runs commands on thread pools under two limits: a handler type runs no more commands at once
 * than its pool's MaxThreads, and no two commands with the same source run at the same time.
 * Process appends a work item to a first-in-first-out pending list and calls
 * EnsureWorkItemProcessing, which, under internalSync, starts the first pending item that neither
 * limit blocks. When a worker finishes, ProcessWorkItem frees the item's slot and calls
 * EnsureWorkItemProcessing again, so each queued or finished item starts at most one more.
 * allWorkItemsDoneEvent lets Close wait, up to a timeout, for running work before it disposes the
 * default pool.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using VideoOS.Common.Integration.Threading;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The AdvancedThreadPoolCommandExecutor class encapsulats the queueing of command execution in the server.
    /// </summary>
    internal class AdvancedThreadPoolCommandExecutor : ICommandExecutor, IDisposable
    {
     
        /// <summary>
        /// Holds what one execution needs, plus the key that keeps commands from one source from
        /// running at the same time.
        /// </summary>
        private class WorkItem
        {
            public CommandBase Command { get; private set; }
            public object State { get; private set; }
            public ICommandHandler CommandHandler { get; private set; }
            public IResponseSink ResponseSink { get; private set; }
            public Guid Source;

            public WorkItem(CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink)
            {
                Command = command;
                State = state;
                CommandHandler = commandHandler;
                ResponseSink = responseSink;
                // The source is read once, here. Commands without a source fall back to their
                // type's GUID, so two such commands of the same type never run at the same time,
                // even under different handlers.
                if (Command is ICommandWithSource)
                {
                    Source = ((ICommandWithSource) Command).SourceId;
                }
                else
                {
                    Source = Command.GetType().GUID;
                }
            }
        }

        private bool disposedValue;
        /// <summary>
        /// Volatile because Process and EnsureWorkItemProcessing read it outside the lock for a
        /// quick exit, then read it again inside the lock.
        /// </summary>
        private volatile bool isClosing;
        /// <summary>
        /// Starts signalled because nothing runs yet. It is reset when an item is queued and set
        /// when the running table empties.
        /// </summary>
        private ManualResetEvent allWorkItemsDoneEvent;
        private SmartThreadPool defaultThreadPool;

        private object internalSync;
        private LinkedList<WorkItem> pendingWorkItems;
        /// <summary>
        /// Running items grouped by handler type GUID. An empty list is removed, so an empty
        /// dictionary means nothing is running.
        /// </summary>
        private Dictionary<Guid, List<WorkItem>> runningWorkItems;

        /// <summary>
        /// Initializes a new instance of the AdvancedThreadPoolCommandExecutor class.
        /// </summary>
        public AdvancedThreadPoolCommandExecutor()
        {
            isClosing = false;
            allWorkItemsDoneEvent = new ManualResetEvent(true);

            defaultThreadPool = new SmartThreadPool(60000, 100, 4);
            defaultThreadPool.Name = "Advanced thread pool command executor";

            internalSync = new object();
            pendingWorkItems = new LinkedList<WorkItem>();
            runningWorkItems = new Dictionary<Guid, List<WorkItem>>();
        }

        /// <summary>
        /// Closes the executor.
        /// </summary>
        public void Close(TimeSpan timeout)
        {
            isClosing = true;

            // The result of the wait is ignored, so the pool is disposed after the timeout even if
            // items are still running.
            allWorkItemsDoneEvent.WaitOne(timeout, false);

            defaultThreadPool.Dispose();
        }

        /// <summary>
        /// Schedules command processing in the worker pool.
        /// </summary>
        /// <param name="command">A command to execute.</param>
        /// <param name="commandHandler">A command handler to use for command execution.</param>
        /// <param name="state">A state.</param>
        /// <param name="responseSink">A sink for responses.</param>
        public void Process(CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink)
        {
            // After Close starts, new commands are dropped with no response. The check repeats
            // inside the lock because Close can set the flag between the two checks.
            if (isClosing)
            {
                return;
            }
            WorkItem wi = new WorkItem(command, state, commandHandler, responseSink);

            lock (internalSync)
            {
                if (isClosing)
                {
                    return;
                }
                pendingWorkItems.AddLast(wi);

                // Reset under the same lock as the enqueue, so a finishing worker cannot set the
                // event between the two steps.
                allWorkItemsDoneEvent.Reset();
            }

            // Called outside the lock because the method takes internalSync itself.
            EnsureWorkItemProcessing();
        }

        /// <summary>
        /// Ensures that a pending command is being processed.
        /// </summary>
        public void EnsureWorkItemProcessing()
        {
            if (isClosing)
            {
                return;
            }

            lock (internalSync)
            {
                if (isClosing)
                {
                    return;
                }

                // Example: pending is [A(source X), B(source X), C(source Y)] and A is running. B
                // is skipped because X is busy, and C is dispatched.
                LinkedListNode<WorkItem> node = pendingWorkItems.First;

                while (node != null)
                {
                    WorkItem wi = node.Value;

                    SmartThreadPool threadPool = defaultThreadPool;
                    IAdvancedThreadPoolCommandHandler atpCommandHandler
                        = wi.CommandHandler as IAdvancedThreadPoolCommandHandler;

                    // A handler may supply its own pool. Its MaxThreads then caps that handler
                    // type instead of the default pool's.
                    if (atpCommandHandler != null && atpCommandHandler.ThreadPool != null)
                    {
                        threadPool = atpCommandHandler.ThreadPool;
                    }
                    List<WorkItem> commandHandlerRunningWorkItemList;
                    // Keyed by handler type, not instance, so all instances of one handler class
                    // share one cap.
                    if (!runningWorkItems.TryGetValue(wi.CommandHandler.GetType().GUID,
                                                     out commandHandlerRunningWorkItemList))
                    {
                        commandHandlerRunningWorkItemList = new List<WorkItem>();
                        runningWorkItems.Add(wi.CommandHandler.GetType().GUID, commandHandlerRunningWorkItemList);
                    }

                    // Checking for same source - we cannot queue multiple command for same source
                    if (commandHandlerRunningWorkItemList.Count >= threadPool.MaxThreads || IsWorkItemProcessingForSource(wi.Source))
                    {
                        // A blocked item stays where it is, so it keeps its place ahead of later
                        // arrivals.
                        node = node.Next;
                    }
                    else
                    {
                        pendingWorkItems.Remove(node);
                        commandHandlerRunningWorkItemList.Add(node.Value);

                        threadPool.QueueWorkItem(ProcessWorkItem, node.Value);
                        // Only one item starts per call. The rest wait for the next Process call
                        // or the next completion.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Determines wether a work item is being processed for the specified source.
        /// </summary>
        /// <param name="source">A source GUID.</param>
        /// <returns>true if a work item for the specified source is running; otherwise - false.</returns>
        private bool IsWorkItemProcessingForSource(Guid source)
        {
            // Monitor locks are re-entrant, so this nested lock does not deadlock when called from
            // EnsureWorkItemProcessing.
            lock (internalSync)
            {
                foreach (List<WorkItem> runningWorkItemList in runningWorkItems.Values)
                {
                    foreach (WorkItem wi in runningWorkItemList)
                    {
                        if (wi.Source == source)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Processes a work item in the worker pool.
        /// </summary>
        /// <param name="state">A state.</param>
        private void ProcessWorkItem(object state)
        {
            WorkItem wi = (WorkItem)state;

            try
            {
                wi.CommandHandler.Execute(wi.Command, wi.State, wi.ResponseSink);
            }
            catch (OutOfMemoryException)
            {
                // The rethrown exception goes to the pool without any response, but the finally
                // block still frees the item's slot and triggers dispatch.
                throw;
            }
            catch (Exception e)
            {
                CommandProcessor.LogUnhandledCommandHandlerException(wi.Command, e);

                // Any other failure is logged and reported as an ExceptionResponse, so the caller
                // gets a reply instead of silence.
                wi.ResponseSink.AddResponse(new ExceptionResponse(e));
            }
            finally
            {
                lock (internalSync)
                {
                    List<WorkItem> runningWorkItemList;
                    // The lookup is by the same handler type GUID used at dispatch, so the item is
                    // removed from the list it was added to.
                    if (runningWorkItems.TryGetValue(wi.CommandHandler.GetType().GUID, out runningWorkItemList))
                    {
                        runningWorkItemList.Remove(wi);

                        if (runningWorkItemList.Count == 0)
                        {
                            runningWorkItems.Remove(wi.CommandHandler.GetType().GUID);
                        }
                    }

                    // Signalled whenever no item of any handler type is running. Pending items are
                    // not counted.
                    if (runningWorkItems.Count == 0)
                    {
                        allWorkItemsDoneEvent.Set();
                    }
                }

                // Runs after the slot is freed, so the capacity or source this item released can
                // admit the next pending item.
                EnsureWorkItemProcessing();
            }
        }

        /// <summary>
        /// Disposes objects managed by this class.
        /// </summary>
        /// <param name="disposing">Value indicating whether the object is disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (allWorkItemsDoneEvent != null)
                    {
                        allWorkItemsDoneEvent.Dispose();
                        allWorkItemsDoneEvent = null;
                    }
                    if (defaultThreadPool != null)
                    {
                        defaultThreadPool.Dispose();
                        defaultThreadPool = null;
                    }
                }
            }
            // Set even when disposing is false, so a second call does nothing.
            this.disposedValue = true;
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
