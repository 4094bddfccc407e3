/*
 * Runs one task on a dedicated thread and reports when it is done. Start launches a thread that
 * calls the task's Start and then raises RuntimeContextCompleteEvent on that same thread. Stop
 * launches a second thread that calls the task's Stop, but only after the start thread has begun.
 * ID, Parallel and SequenceNumber are fixed at construction and tell the manager which host queue
 * and batch the context belongs to.
 */
using System;
using System.Threading;
using VideoOS.SoftwareManager.Core.Task;

namespace VideoOS.SoftwareManager.Core.Manager
{
    public class RuntimeContext
    {
        public event RuntimeContextCompleteEventHandler RuntimeContextCompleteEvent;

        protected Thread _startThread;
        protected Thread _stopThread;
        protected Guid _id;
        protected bool _parallel;
        protected long _sequenceNumber;
        protected Task.Task _task;
        protected ManualResetEvent _stopEvent;
        protected ManualResetEvent _startEvent;
        /// <summary>
        /// Read by the start thread to decide whether to wait for Stop to finish; volatile so the
        /// stop thread's write is seen.
        /// </summary>
        protected volatile bool _stopping;

        protected int _startLock;
        protected int _stopLock;

        public RuntimeContext(Guid id, Task.Task task)
        {
            _startThread = new Thread(StartThreadLoop);
            _stopThread = new Thread(StopThreadLoop);
            _stopEvent = new ManualResetEvent(false);
            _startEvent = new ManualResetEvent(false);
            _startLock = 0;
            _stopLock = 0;
            _stopping = false;

            _id = id;
            _task = task;
            _parallel = true;
            _sequenceNumber = -1;
        }

        public RuntimeContext(Guid id, Task.Task task, bool parallel, long sequenceNumber)
            : this(id, task)
        {
            _parallel = parallel;
            _sequenceNumber = sequenceNumber;
        }

        public Guid ID
        {
            get { return _id; }
        }

        public bool Parallel
        {
            get { return _parallel; }
        }

        public TaskResult Result
        {
            get { return _task.Result; }
        }

        public long SequenceNumber
        {
            get { return _sequenceNumber; }
        }

        public TaskStatus Status
        {
            get { return _task.Status; }
        }

        public Task.Task Task
        {
            get { return _task; }
        }

        public void Start()
        {
            // The Interlocked flag lets one caller at a time check and start the thread, and a
            // concurrent caller returns at once. A later call finds the thread no longer Unstarted
            // and does nothing, so the task starts at most once.
            if (Interlocked.Exchange(ref _startLock, 1) == 0)
            {
                try
                {
                    // all threads have to be used only once...
                    if (_startThread.ThreadState == ThreadState.Unstarted)
                    {
                        _startThread.Start();
                    }
                }
                finally
                {
                    Interlocked.Exchange(ref _startLock, 0);
                }
            }
        }

        public void Stop()
        {
            if (Interlocked.Exchange(ref _stopLock, 1) == 0)
            {
                try
                {
                    // all threads have to be used only once...
                    if (_stopThread.ThreadState == ThreadState.Unstarted)
                    {
                        _stopThread.Start();
                    }
                }
                finally
                {
                    Interlocked.Exchange(ref _stopLock, 0);
                }
            }
        }

        protected virtual void StartThreadLoop()
        {
            // Releases the stop thread. If _stopping is already set, the task's Stop runs first
            // and Start waits for it; otherwise the two may run at the same time.
            _stopEvent.Set();
            if (_stopping)
            {
                _startEvent.WaitOne();
            }

            _task.Start();

            if (RuntimeContextCompleteEvent != null)
            {
                RuntimeContextCompleteEvent(this);
            }
        }

        protected virtual void StopThreadLoop()
        {
            _stopping = true;
            // Parks until the start thread begins, so stopping a context still waiting in a queue
            // takes effect only once it is started.
            _stopEvent.WaitOne();
            _task.Stop();
            _startEvent.Set();
        }
    }
}
