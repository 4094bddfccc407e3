/*
 * Runs each command on its own background thread and tracks the running ones so Close can wait for
 * them. Process wraps the command, state, handler and sink in a ThreadObject, records it in a
 * shared list and starts its thread. When the thread finishes it calls ThreadDone, which removes
 * it and signals the done event once the list is empty. Both list changes happen under a lock on
 * the executor. Close sets a closing flag so no new threads start, then waits up to the timeout.
 */
using System;
using System.Collections;
using System.Threading;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// A command executor that execute commands in a separate thread.
    /// </summary>
    class ThreadCommandExecutor : ICommandExecutor
    {
        /// <summary>
        /// Volatile, so Process on any thread sees the write made by Close without taking the lock.
        /// </summary>
        volatile bool _isClosing;
        ArrayList _threadObjects;
        readonly ManualResetEvent _allThreadsDoneEvent;

        /// <summary>
        /// Instantiate a new command processor. 
        /// </summary>
        public ThreadCommandExecutor()
        {
            _threadObjects = new ArrayList();
            // Created signalled because nothing is running yet, so Close on an idle executor
            // returns at once.
            _allThreadsDoneEvent = new ManualResetEvent(true);
        }

        #region ICommandExecutor Members

        /// <summary>
        /// Closes the command executor.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        public void Close(TimeSpan timeout)
        {
            _isClosing = true;
            _allThreadsDoneEvent.WaitOne(timeout, false);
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
            // Commands that arrive after Close are dropped silently: no thread starts and no
            // response reaches the sink.
            if (_isClosing)
                return;
            lock (this)
            {
                // Reset runs under the same lock as the Set in ThreadDone, so a thread finishing
                // at the same moment cannot signal done while this one is being added.
                _allThreadsDoneEvent.Reset();

                var commandContext = new ThreadObject(this, command, state, commandHandler, responseSink);
                _threadObjects.Add(commandContext);
                commandContext.Start();
            }
        }

        #endregion

        void ThreadDone(ThreadObject threadObject)
        {
            lock (this)
            {
                _threadObjects.Remove(threadObject);
                if (_threadObjects.Count == 0)
                    _allThreadsDoneEvent.Set();
            }
        }
        
        /// <summary>
        /// Class that encapsulates a thread object.
        /// </summary>
        internal class ThreadObject
        {
            private ThreadCommandExecutor _parent;

            private CommandBase _command;
            private object _state;
            private ICommandHandler _commandHandler;
            private IResponseSink _responseSink;
            private Thread _thread;
            /// <summary>
            /// Instantiate a new thread object.
            /// </summary>
            /// <param name="parent">The parent.</param>
            /// <param name="command">The command.</param>
            /// <param name="state">The state.</param>
            /// <param name="commandHandler">The command handler.</param>
            /// <param name="responseSink">The response sink.</param>
            public ThreadObject(ThreadCommandExecutor parent, CommandBase command, object state, ICommandHandler commandHandler, IResponseSink responseSink)
            {
                _parent = parent;
                _command = command;
                _state = state;
                _commandHandler = commandHandler;
                _responseSink = responseSink;
            }

            /// <summary>
            /// Start the thread.
            /// </summary>
            public void Start()
            {
                _thread = new Thread(ThreadFunction);
                _thread.Name = "ThreadObject-" + _command.ToString();
                _thread.IsBackground = true;
                _thread.Start();
            }
            /// <summary>
            /// The thread function. 
            /// </summary>
            public void ThreadFunction()
            {
                try
                {
                    _commandHandler.Execute(_command, _state, _responseSink);
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown rather than turned into a response. The finally
                    // block still runs before the exception leaves the thread.
                    throw;
                }
                catch (Exception exception)
                {
                    try
                    {
                        // A handler failure is logged and turned into an ExceptionResponse so the
                        // sender still gets a reply. If logging or the sink throws, that second
                        // error is swallowed so the thread still reaches finally.
                        CommandProcessor.LogUnhandledCommandHandlerException(_command, exception);
                        _responseSink.AddResponse(new ExceptionResponse(exception));
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch
                    {
                        // no-op
                    }
                }
                finally
                {
                    // Always runs, so a thread whose handler threw still leaves the list and Close
                    // is not kept waiting for it.
                    _parent.ThreadDone(this);
                }
            }
        }
    }
}
