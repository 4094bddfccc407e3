/*
 * Runs each command as a long-running task and counts the outstanding ones so Close can wait for
 * them. A counter guarded by a lock on the executor takes the place of a list. Process increments
 * it and resets the done event, and each task's finally block decrements it and sets the event
 * when it reaches zero. Handler exceptions other than out-of-memory are logged and sent back as an
 * ExceptionResponse.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// A command executor that execute commands in a separate thread.
    /// </summary>
    class ThreadPoolCommandExecutor : ICommandExecutor
    {
        volatile bool _isClosing;
        /// <summary>
        /// Changed only inside lock (this), in Process and in each task's finally block.
        /// </summary>
        int _workItemCount;
        readonly ManualResetEvent _allWorkItemsDoneEvent;

        /// <summary>
        /// Instantiate a new command processor. 
        /// </summary>
        public ThreadPoolCommandExecutor()
        {
            // Created signalled, so Close returns at once when no work item has been started.
            _allWorkItemsDoneEvent = new ManualResetEvent(true);
        }

        #region ICommandExecutor Members

        /// <summary>
        /// Closes the command executor.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        public void Close(TimeSpan timeout)
        {
            _isClosing = true;
            _allWorkItemsDoneEvent.WaitOne(timeout, false);
        }

        /// <summary>
        /// Process a command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="state">The state for the command.</param>
        /// <param name="commandHandler">The command handler.</param>
        /// <param name="responseSink">The response sink.</param>
        public void Process(CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink)
        {
            if (_isClosing)
                return;
            lock (this)
            {
                _workItemCount++;

                _allWorkItemsDoneEvent.Reset();

                // LongRunning tells the scheduler to give the work its own thread rather than a
                // pool worker.
                Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                commandHandler.Execute(command, state, responseSink);
                            }
                            catch (OutOfMemoryException)
                            {
                                throw;
                            }
                            catch (Exception exception)
                            {
                                CommandProcessor.LogUnhandledCommandHandlerException(command, exception);
                                // Unlike the per-thread executor, an error thrown while logging or
                                // adding the response is not caught here. The finally block still
                                // decrements the count.
                                responseSink.AddResponse(new ExceptionResponse(exception));
                            }
                            finally
                            {
                                lock (this)
                                {
                                    --_workItemCount;
                                    if (_workItemCount == 0)
                                        _allWorkItemsDoneEvent.Set();
                                }
                            }
                        }, TaskCreationOptions.LongRunning);
            }
        }
        #endregion
    }
}
