/*
 * Runs commands one at a time, in FIFO order, on a single background thread. Process starts the
 * thread on first use, then adds the command, handler and sink to a shared queue under a lock and
 * signals the queue event. The worker waits for either the queue event or the stop event, and
 * empties the whole queue on each wake-up. Close signals stop, waits for the thread to end and
 * resets both events, so a later Process call starts a new thread.
 */
using System;
using System.Collections;
using System.Threading;

namespace VideoOS.Shared.CommandHandling
{
    internal class QueuedCommandExecutor : ICommandExecutor
	{
        /// <summary>
        /// Bundles the three Process arguments so they can travel through the untyped queue as one
        /// item.
        /// </summary>
        private class WorkItemArgs
		{
			public Command Command;
			public ICommandHandler CommandHandler;
			public IResponseSink ResponseSink;
        }

        //  Threads
        private Thread _executeThread;

        //  Queues
        private Queue _commandQueue = new Queue();

        //  Event
        private AutoResetEvent _stopEvent = new AutoResetEvent(false);
        /// <summary>
        /// Auto-reset, so several Enqueue calls before the worker wakes may merge into one signal;
        /// the worker drains the queue to make up for this.
        /// </summary>
        private AutoResetEvent _queueEvent = new AutoResetEvent(false);
        // Constructors
        public QueuedCommandExecutor()
		{
		}

        //  Methods
        #region ICommandExecutor Members

        public void Close()
        {
            // Join blocks until ThreadFunc leaves its loop, so Close must not be called from the
            // worker thread itself.
            if (_executeThread != null)
            {
                _stopEvent.Set();
                _executeThread.Join();
                _executeThread = null;
            }

            // Clears any signal left over, so a new thread does not stop at once or wake with
            // nothing to do.
            _stopEvent.Reset();
            _queueEvent.Reset();
        }

        public void Process(VideoOS.Shared.CommandHandling.Command command, VideoOS.Shared.CommandHandling.ICommandHandler commandHandler, VideoOS.Shared.CommandHandling.IResponseSink responseSink)
		{
            //  Start the thread
            if (_executeThread == null)
            {
                // The thread starts on demand, so an executor that never gets a command never
                // creates a thread.
                StartThread();
            }

            //  Make the argument
            WorkItemArgs workItemArgs = new WorkItemArgs();
            workItemArgs.Command = command;
            workItemArgs.CommandHandler = commandHandler;
            workItemArgs.ResponseSink = responseSink;

            //  Enqueue command
            lock (_commandQueue)
            {
                _commandQueue.Enqueue(workItemArgs);
                // The signal is set inside the lock, so by the time the worker wakes the item is
                // already in the queue.
                _queueEvent.Set();
            }
        }
        
        #endregion

        //  Helper functions
        private void StartThread()
        {
            _stopEvent.Reset();
            _queueEvent.Reset();

            _executeThread = new Thread(new ThreadStart(ThreadFunc));
            _executeThread.Name = "QueuedCommandExecutor";
            // A background thread does not keep the process alive at shutdown if Close is never
            // called.
            _executeThread.IsBackground = true;
            _executeThread.Start();
        }

        private void ThreadFunc()
        {
            WaitHandle[] waitHandles = new WaitHandle[2] { _queueEvent, _stopEvent };

            bool stop = false;
            while (!stop)
            {
                // WaitAny returns the lowest signalled index. If both events are set, it returns 0
                // and the queue is drained first. The stop signal stays set and is seen on the
                // next wait.
                int wait = WaitHandle.WaitAny(waitHandles);

                switch (wait)
                {
                    case 0:
                        //  Work to do
                        WorkItemArgs item = null;
                        bool cont = true;
                        // Loops until the queue is empty. The lock is held only for the dequeue,
                        // so Process can add items while a handler runs.
                        while (cont)
                        {
                            lock (_commandQueue)
                            {
                                if (_commandQueue.Count > 0)
                                {
                                    item = (WorkItemArgs)_commandQueue.Dequeue();
                                }
                                else
                                {
                                    cont = false;
                                }
                            }

                            if (cont)
                            {
                                try
                                {
                                    if (item != null)
                                    {
                                        item.CommandHandler.Execute(item.Command, item.ResponseSink);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (item != null)
                                    {
                                        // The sink call is guarded as well, so a failing sink is
                                        // traced instead of ending the worker thread.
                                        try
                                        {
                                            CommandProcessor.LogUnhandledCommandHandlerException(item.Command, ex);

                                            Response response = new ExceptionResponse(ex);
                                            item.ResponseSink.AddResponse(response, true);
                                        }
                                        catch (Exception exIgnore)
                                        {
                                            System.Diagnostics.Trace.WriteLine("QueuedCommandExecutor, Error adding exception response to sink: " + exIgnore.Message);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case 1:
                        stop = true;
                        break;
                }
            }
        }
    }
}
