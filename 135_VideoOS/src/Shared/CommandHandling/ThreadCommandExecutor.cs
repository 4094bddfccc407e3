/*
 * Runs each submitted command on its own background thread and lets Close wait until all of them
 * have finished. Process registers a ThreadObject under a lock and resets a manual event. Each
 * thread calls ThreadDone when it ends, and the last one to leave sets the event again, which
 * releases Close.
 */
using System.Collections;
using System.Threading;
using VideoOS.Shared.Commands;

namespace VideoOS.Shared.CommandHandling
{
    internal class ThreadCommandExecutor : ICommandExecutor
    {
        /// <summary>
        /// Volatile so that a Close on one thread is seen by Process on other threads; once it is
        /// set, new commands are dropped without notice.
        /// </summary>
        private volatile bool _isClosing;
        private ArrayList _threadObjects = new ArrayList();
        /// <summary>
        /// Starts signalled, so Close returns at once if no command has run or all have already
        /// finished.
        /// </summary>
        private ManualResetEvent _allThreadsDoneEvent = new ManualResetEvent(true);

        public ThreadCommandExecutor()
        {
        }

        public void Close()
        {
            _isClosing = true;
            _allThreadsDoneEvent.WaitOne();
        }

        public void Process(Command command, ICommandHandler commandHandler, IResponseSink responseSink)
        {
            if (_isClosing)
            {
                return;
            }

            lock(this)
            {
                // The reset happens under the same lock that ThreadDone takes, so a thread
                // finishing at the same moment cannot set the event after this command has been
                // added.
                _allThreadsDoneEvent.Reset();
                ThreadObject threadObject = new ThreadObject(this, command, commandHandler, responseSink);
                _threadObjects.Add(threadObject);
                threadObject.Start();
            }
        }

        private void ThreadDone(ThreadObject threadObject)
        {
            lock(this)
            {
                _threadObjects.Remove(threadObject);
                if (_threadObjects.Count == 0)
                {
                    _allThreadsDoneEvent.Set();
                }
            }
        }
        
        internal class ThreadObject
        {
            private ThreadCommandExecutor _parent;
            private Command _command;
            private ICommandHandler _commandHandler;
            private IResponseSink _responseSink;
            private Thread _thread;

            public ThreadObject(ThreadCommandExecutor parent, Command command, ICommandHandler commandHandler, IResponseSink responseSink)
            {
                _parent = parent;
                _command = command;
                _commandHandler = commandHandler;
                _responseSink = responseSink;
            }

            public void Start()
            {
                _thread = new Thread(new ThreadStart(ThreadFunction));
                // The thread name includes the command's text, which helps when debugging.
                _thread.Name = "ThreadObject-" + _command.ToString();
                _thread.IsBackground = true;
                _thread.Start();
            }

            public void ThreadFunction()
            {
                try
                {
                    _commandHandler.Execute(_command, _responseSink);
                }
                catch (System.Exception e)
                {
                    // Reporting is guarded as well, so a failing log or sink cannot keep the
                    // finally block from running.
                    try
                    {
                        CommandProcessor.LogUnhandledCommandHandlerException(_command,e);
                        _responseSink.AddResponse(new ExceptionResponse(e),true);
                    }
                    catch (System.Exception)
                    {
                        // Nothing more can be reported from this background thread.
                    }
                }
                finally
                {
                    // Runs on success and on failure, so the list shrinks and Close can wake.
                    _parent.ThreadDone(this);                    
                }
            }            
        }
    }
}
