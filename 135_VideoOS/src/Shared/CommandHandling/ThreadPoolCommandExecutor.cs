/*
 * Runs each command's handler on a thread-pool thread and turns any handler exception into an
 * exception response on the command's sink. A count of outstanding work items, guarded by locking
 * the instance, keeps the reset event unsignalled while any item is queued or running, so Close
 * can block until all have finished. Once Close sets the closing flag, new commands are dropped
 * silently.
 */
using System.Diagnostics;
using System.Threading;

namespace VideoOS.Shared.CommandHandling
{
    internal class ThreadPoolCommandExecutor : ICommandExecutor
    {
        private int _workItemCount;
        /// <summary>
        /// Starts signalled so that Close returns at once when nothing was ever queued.
        /// </summary>
        private ManualResetEvent _allWorkItemsDoneEvent = new ManualResetEvent(true);
        private volatile bool _isClosing;

        public ThreadPoolCommandExecutor() {}

        public void Close()
        {
            _isClosing = true;
            _allWorkItemsDoneEvent.WaitOne();
        }

        public void Process(Command command, ICommandHandler commandHandler, IResponseSink responseSink)
        {
            if (_isClosing)
                return;

            WorkItemArgs workItemArgs = new WorkItemArgs();
            workItemArgs.Command = command;
            workItemArgs.CommandHandler = commandHandler;
            workItemArgs.ResponseSink = responseSink;
            lock (this)
            {
                _workItemCount++;
                // The increment and Reset share the lock that WorkItem uses for its decrement and
                // Set, so the event signals only when the count reaches zero.
                _allWorkItemsDoneEvent.Reset();
                if (!ThreadPool.QueueUserWorkItem(new WaitCallback(WorkItem), workItemArgs))
                    Trace.WriteLine("ThreadPoolCommandExecutor error: Unable to queue work item!");
            }
        }

        public void WorkItem(object state)
        {
            WorkItemArgs workItemArgs = (WorkItemArgs) state;
            try
            {
                try
                {
                    workItemArgs.CommandHandler.Execute(workItemArgs.Command, workItemArgs.ResponseSink);
                }
                catch (System.Exception ex)
                {
					CommandProcessor.LogUnhandledCommandHandlerException(workItemArgs.Command, ex);
                    // Passing true lets the command's response mapper translate or drop the
                    // exception response.
                    workItemArgs.ResponseSink.AddResponse(new ExceptionResponse(ex), true);
                }
            }
            catch (System.Exception)
            {
                // Nothing more can be reported from this thread pool thread.
            }
            finally
            {
                // This runs even if posting the failure throws, so the count still drops and Close
                // is not left waiting on this item.
                lock (this)
                {
                    if (--_workItemCount == 0)
                        _allWorkItemsDoneEvent.Set();
                }
            }
        }

        private class WorkItemArgs
        {
            #region Member variables

            public Command Command;
            public ICommandHandler CommandHandler;
            public IResponseSink ResponseSink;

            #endregion
        }
    }
}
