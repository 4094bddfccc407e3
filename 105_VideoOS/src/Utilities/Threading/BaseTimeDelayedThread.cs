using System;
using System.Threading;

namespace VideoOS.Utilities.Threading
{
    /// <summary>
    /// Abstract base class to handle time delayed threads. It will run a single thread processing
    /// that will be delayed to the time stated.
    /// </summary>
    /// <remarks>
    ///	Within the Derived class Use ScheduleNextRun method to set the next time the process should
    ///	be run. Run will be set to the smallest time of the last/current scheduled runs.
    ///	This means if the next time is 3 seconds from now and the next time after 1 second from now,
    ///	then the last time will be used - 1 second from now.
    /// </remarks>
    public abstract class BaseTimeDelayedThread
    {
        private const int AwaitDueTimeThreadSleepMilliSeconds = 10;
        private readonly int _delayMilliseconds;
        private readonly string _threadName;
        private readonly object _lockObject = new object();
        private bool _runRequested;
        private DateTime _nextRun = DateTime.MinValue;
        private bool _running;
        private Thread _thread;

        /// <summary>
        /// Create a thread to be schedules to run after delayMilliseconds
        /// </summary>
        /// <param name="delayMilliseconds">Milliseconds to wait to start the an OnTimeElapsed() call.</param>
        /// <param name="threadName">Name to give the thread</param>
        /// <exception cref="ArgumentOutOfRangeException">When delayMilliseconds is less than 1</exception>
        /// <exception cref="ArgumentNullException">When threadName is null or empty</exception>
        protected BaseTimeDelayedThread(int delayMilliseconds, string threadName)
        {
            if (delayMilliseconds < 1)
            {
                throw new ArgumentOutOfRangeException("delayMilliseconds", "Must be greater than 1 millisecond");
            }
            if (string.IsNullOrEmpty(threadName))
            {
                throw new ArgumentNullException("threadName");
            }
            _delayMilliseconds = delayMilliseconds;
            _threadName = threadName;
        }

        /// <summary>
        /// Call OnTimeElapsed after delay indicated.
        /// </summary>
        /// <remarks>
        /// Will start thread if necessary or ensure that a thread wakes up in the future to run OnTimeElapsed
        /// If a thread is already running, just reset time and if first call - request running.
        /// </remarks>
        protected void ScheduleNextRun()
        {
            lock (_lockObject)
            {
                // Each call moves the due time to now plus the delay, so calls inside the delay
                // keep postponing the run. With a 500 ms delay, calls at 0 and 300 ms run at about
                // 800 ms.
                _nextRun = DateTime.UtcNow.AddMilliseconds(_delayMilliseconds);
                _runRequested = true;
                // Only one worker thread exists per instance. While it is alive, its loop picks up
                // the new due time and request.
                if (_running)
                {
                    return;
                }
                _running = true;
            }
            // The thread is created outside the lock. _running is already true, so concurrent
            // callers return early instead of starting a second thread.
            _thread = new Thread(Run);
            _thread.Name = _threadName;
            _thread.Priority = ThreadPriority.Normal;
            // Background thread, so a pending run never keeps the process alive.
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// Is the thread running?
        /// </summary>
        /// <returns>True if running, otherwise False</returns>
        protected bool IsRunning()
        {
            lock (_lockObject)
            {
                return _running;
            }
        }

        /// <summary>
        /// Cancel what was scheduled - will be stopped before delay expires or during time delay or before re-failure attempt
        /// </summary>
        public void Cancel()
        {
            lock (_lockObject)
            {
                // Does not interrupt an OnTimeElapsed call in progress. The loop notices the
                // cleared request in ContinueRunning and exits.
                _runRequested = false;
            }
        }

        private void Run()
        {
            do
            {
                if (HasStartTimeElapsed())
                {
                    try
                    {
                        OnTimeElapsed();
                    }
                    catch (Exception err)
                    {
                        lock (_lockObject)
                        {
                            // After a failure, the loop keeps going if OnTimeElapsed had already
                            // called ScheduleNextRun or if the handler returns true.
                            _runRequested = _runRequested || OnHandleException(err);
                            if (!_runRequested)
                            {
                                _running = false;
                                _nextRun = DateTime.MinValue;
                                break;
                            }
                        }
                    }
                }
            } while (ContinueRunning());
        }

        private bool ContinueRunning()
        {
            lock (_lockObject)
            {
                // Ends on Cancel, on a run without a reschedule, or when CanContinueWaiting is
                // false. The state is reset under the same lock, so a later ScheduleNextRun starts
                // a new thread.
                if (_runRequested && CanContinueWaiting())
                {
                    return true;
                }
                _running = false;
                _nextRun = DateTime.MinValue;
                return false;
            }
        }

        private bool HasStartTimeElapsed()
        {
            lock (_lockObject)
            {
                if (DateTime.UtcNow >= _nextRun)
                {
                    // The request is cleared before OnTimeElapsed runs, so the thread exits after
                    // this run unless OnTimeElapsed schedules again.
                    _runRequested = false;
                    return true;
                }
            }
            // Sleeps outside the lock so ScheduleNextRun and Cancel are never blocked by the 10 ms
            // poll.
            Thread.Sleep(AwaitDueTimeThreadSleepMilliSeconds);
            return false;
        }

        /// <summary>
        /// Implement by calling ScheduleNextRun() if you need to be called again after OnTimeElapsed because some state was reset.
        /// </summary>
        protected abstract void OnTimeElapsed();

        /// <summary>
        /// Impelment to log exception in storeId.log file or return false to allow thread to exit.
        /// </summary>
        /// <param name="err"></param>
        /// <returns>True indicates run should be requested again.</returns>
        protected abstract bool OnHandleException(Exception err);

        /// <summary>
        /// Impeleme to stop processing when configurations has changed or because thread should shut down.
        /// </summary>
        /// <returns></returns>
        protected abstract bool CanContinueWaiting();
    } // class
} // namespace
