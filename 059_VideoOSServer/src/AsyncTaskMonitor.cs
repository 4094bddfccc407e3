using System;
using System.Collections.Generic;
using System.Threading;

using VideoOS.Management.VmoClient;
using Microsoft.Extensions.Logging;
using Monitor = System.Threading.Monitor;

namespace VideoOS.Server
{
    /// <summary>
    /// Monitors the completion of a list of tasks base on a periodic check of their status.
    /// The task status timer polling interval is 1000 ms.
    /// </summary>
    internal sealed class AsyncTaskMonitor : IAsyncTaskMonitor
    {
        private readonly IServer _server;
        private volatile bool _started;
        private volatile bool _finished;
        private volatile bool _initialized;
        private volatile int _allTasksCount;
        private volatile int _completedTasksCount;
        private volatile object _contextState;
        private long _expirationTicks;

        private readonly int TaskPollInterval = 1000;
        private object _pollLock = new object();
        private volatile Timer _monitorTimer;
        private volatile List<IAsyncTask> _tasks = new List<IAsyncTask>();

        public event EventHandler TasksCompleted;

        public event EventHandler<IAsyncTask> TaskCompleted;

        public event EventHandler TimeoutElapsed;

        public AsyncTaskMonitor(IServer server)
        {
            if (server == null) { throw new ArgumentNullException("server"); }
            _server = server;
        }
        /// <summary>
        /// Gets a value indicating whether the monitor has been initialized
        /// which means that the monitor can be started.
        /// </summary>
        public bool Initialized { get { return _initialized; } }

        /// <summary>
        /// Gets a value indicating whether the monitor has been started
        /// which means that the polling has started.
        /// </summary>
        public bool Started { get { return _started; } }

        /// <summary>
        /// Gets a value indicating whether the monitor has finished tracking
        /// the status of all async tasks. Note that this does not imply that all the tasks
        /// have completed.
        /// </summary>
        public bool Finished { get { return _finished; } }

        public object ContextState { get { return _contextState; } set { _contextState = value; } }

        private void TaskStatusPoller(object state)
        {
            // Waits at most 100 ms for the lock; if a previous poll is still running, this tick is
            // skipped rather than queued, so polls never overlap.
            if (Monitor.TryEnter(_pollLock, 100))
            {
                try
                {
                    // A tick that fired before the timer was stopped can still arrive here, so a
                    // finished monitor must do nothing more.
                    if (_finished) { return; }
                    // Expiration is compared in local-time ticks, matching how Start computes it;
                    // both sides must stay on the same clock.
                    long now = DateTime.Now.Ticks;
                    // Timeout is checked before refreshing, so a timed-out monitor raises only
                    // TimeoutElapsed, never TasksCompleted.
                    if (now > Interlocked.Read(ref _expirationTicks))
                    {
                        TimeoutElapsed?.Invoke(this, EventArgs.Empty);
                        StopAndDisposeMonitorTimer();
                        return;
                    }
                    List<IAsyncTask> completedTasks = new List<IAsyncTask>();
                    foreach (IAsyncTask task in _tasks)
                    {
                        // Checked per task so a server shutdown stops polling promptly without
                        // raising any completion events.
                        if (_server.IsClosing)
                        {
                            StopAndDisposeMonitorTimer();
                            return;
                        }
                        try
                        {
                            task.Refresh();
                        }
                        catch (VmoException)
                        {
                            _server.Logger.LogError("Error occurred while obtaining task status.");
                            // A task whose refresh fails is left in the list and retried on the
                            // next tick; it only ends through completion, timeout or server
                            // closing.
                            continue;
                        }
                        if (task.Status == AsyncTaskStatus.Succeeded ||
                            task.Status == AsyncTaskStatus.Failed ||
                            task.Status == AsyncTaskStatus.Stopped)
                        {
                            // Failed and Cancelled count as done too, so TasksCompleted means
                            // every task reached a final state, not that all succeeded.
                            Interlocked.Increment(ref _completedTasksCount);
                            completedTasks.Add(task);
                        }
                    }

                    // Removal happens after the scan because changing _tasks while enumerating it
                    // would throw.
                    foreach (IAsyncTask task in completedTasks)
                    {
                        TaskCompleted?.Invoke(this, task);
                        // Removing the task keeps it from being counted again on later ticks,
                        // which would push the count past _allTasksCount.
                        _tasks.Remove(task);
                    }
                    // With an empty task list both counts are 0, so the first tick raises
                    // TasksCompleted immediately.
                    if (_completedTasksCount == _allTasksCount)
                    {
                        TasksCompleted?.Invoke(this, EventArgs.Empty);
                        StopAndDisposeMonitorTimer();
                    }
                }
                finally
                {
                    Monitor.Exit(_pollLock);
                }
            }
        }

        private void StopAndDisposeMonitorTimer()
        {
            // Guard makes stopping idempotent; both the timeout and completion paths call this.
            if (!_finished)
            {
                _monitorTimer.Change(-1, -1);
                _monitorTimer.Dispose();
                _finished = true;
            }
        }


        /// <summary>
        /// Initialize the monitor with a list of tasks.
        /// Can only be called prior to starting the monitor.
        /// </summary>
        /// <param name="tasks">The tasks for tracking.</param>
        public void Initialize(IEnumerable<IAsyncTask> tasks)
        {
            if (!_initialized && !_started)
            {
                _tasks.AddRange(tasks);
                // The total is fixed here; tasks cannot be added later, so equality with the
                // completed count is the end condition.
                _allTasksCount = _tasks.Count;
                _initialized = true;
            }
            else
            {
                throw new InvalidOperationException("Can not add tasks once the monitor has been initialized.");
            }
        }

        /// <summary>
        /// Starts the monitor which tracks completing of the tasks.
        /// Will end monitoring when all the tasks completes or the monitor
        /// timeout has elapsed.
        /// </summary>
        /// <param name="threadTimeout">Time to timeout the monitor.</param>
        public void Start(TimeSpan threadTimeout)
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("Monitor is not initialized.");
            }
            if (_started)
            {
                throw new InvalidOperationException("Monitor is already started.");
            }
            DateTime now = DateTime.Now;
            // Example: Start at 10:00:00 with a 30 s timeout sets expiry to 10:00:30; polls after
            // that raise TimeoutElapsed.
            Interlocked.Exchange(ref _expirationTicks, (now + threadTimeout).Ticks);
            // The timer's due time is 0, so the first poll may run at once; holding _pollLock
            // makes that poll wait until _monitorTimer is assigned.
            lock (_pollLock)
            {
                _monitorTimer = new Timer(new TimerCallback(TaskStatusPoller), null, 0, TaskPollInterval);
                _started = true;
            }
        }
    }
}
