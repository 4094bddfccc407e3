namespace VideoOS.Vms.Utilities.Scheduler
{
    using System;
    using System.Collections;
    using System.Threading;

    using VideoOS.Common.Interfaces.Scheduler;

    /// <summary>
    /// Simple scheduler, which schedules the tasks based upon UTC time
    /// </summary>
    public class Scheduler : IScheduler, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Guards scheduledTasks, taskIdMap, waitHandle and currentTimeStamp together; every reader
        /// and writer of those four takes this lock, including the pool callback.
        /// </summary>
        private object syncRoot = new object();

        private AutoResetEvent waitObject;
        private RegisteredWaitHandle waitHandle;
        private DateTime currentTimeStamp;
        /// <summary>
        /// Keyed by UTC run time, each value an ArrayList of TaskInfo due at that instant; sorted
        /// ascending, so key 0 is always the next due batch.
        /// </summary>
        private SortedList scheduledTasks;
        /// <summary>
        /// Task id to TaskInfo, for cancel and lookup without scanning the batches; holds exactly
        /// the tasks still waiting to run.
        /// </summary>
        private Hashtable taskIdMap;
        private bool alwaysUseSeparateThreads;
        #endregion
        #region Public members

        /// <summary>
        /// Constructor
        /// </summary>
        public Scheduler()
        {
            waitObject = new AutoResetEvent(false);
            waitHandle = null;
            // MaxValue means nothing is being waited on, so any newly scheduled time compares
            // earlier.
            currentTimeStamp = DateTime.MaxValue;

            scheduledTasks = new SortedList();
            taskIdMap = new Hashtable();
            alwaysUseSeparateThreads = false;
        }

        /// <summary>
        /// Control what thread the tasks execute on. Note that this only
        /// makes sense if there different ISchedulable tasks with different
        /// executionTime, since tasks are scheduled in a batch per execution time.
        /// 
        /// Should only be used to change behaviour of a long running task with
        /// exactly time, so in that way not to delay short running tasks with the
        /// same execution time 
        /// </summary>
        public bool AlwaysUseSeparateThreads
        {
            get
            {
                return alwaysUseSeparateThreads;
            }
            set
            {
                alwaysUseSeparateThreads = value;
            }
        }

        #region Implementation of IScheduler

        /// <summary>
        /// Schedule a task, which should be executed after delay, given in milliseconds.
        /// </summary>
        /// <param name="task">The task to be scheduled</param>
        /// <param name="delay">The delay, in milliseconds.</param>
        /// <param name="taskId">The task Id</param>
        /// <returns>
        /// Returns the handle to the task, which can be used to query the task for it's execution status.
        /// </returns>
        public Guid ScheduleTask(ISchedulable task, long delay, Guid taskId)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }
            if (delay < 0)
            {
                throw new ArgumentException("The delay for a task passed to the scheduler must be non-negative", "delay");
            }

            // Calculate absolute UTC time
            DateTime runTime = DateTime.UtcNow.AddMilliseconds(delay);

            return ScheduleTask(task, runTime, taskId);
        }

        /// <summary>
        /// Schedule a task, which should be executed after delay, given in milliseconds.
        /// </summary>
        /// <param name="task">The task to be scheduled</param>
        /// <param name="delay">The delay, in milliseconds.</param>
        /// <returns>
        /// Returns the handle to the task, which can be used to query the task for it's execution status.
        /// </returns>
        public Guid ScheduleTask(ISchedulable task, long delay)
        {
            return ScheduleTask(task, delay, Guid.Empty);
        }

        /// <summary>
        /// Schedule a task, which should be executed after delay, given by the TimeSpan.
        /// </summary>
        /// <param name="task">The task to be scheduled</param>
        /// <param name="delay">The delay, given as a TimeSpan.</param>
        /// <param name="taskId">The task Id</param>
        /// <returns>
        /// Returns the handle to the task, which can be used to query the task for it's execution status.
        /// </returns>
        public Guid ScheduleTask(ISchedulable task, TimeSpan delay, Guid taskId)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }
            if (delay < TimeSpan.Zero)
            {
                throw new ArgumentException("The delay for a task passed to the scheduler must be non-negative", "delay");
            }

            // Calculate absolute UTC time
            DateTime runTime = DateTime.UtcNow.Add(delay);

            return ScheduleTask(task, runTime, taskId);
        }

        /// <summary>
        /// Schedule a task, which should be executed after delay, given by the TimeSpan.
        /// </summary>
        /// <param name="task">The task to be scheduled</param>
        /// <param name="delay">The delay, given as a TimeSpan.</param>
        /// <returns>
        /// Returns the handle to the task, which can be used to query the task for it's execution status.
        /// </returns>
        public Guid ScheduleTask(ISchedulable task, TimeSpan delay)
        {
            return ScheduleTask(task, delay, Guid.Empty);
        }

        /// <summary>
        /// Schedule a task, which should be executed at the specified UTC time.
        /// </summary>
        /// <param name="task">The task to be scheduled</param>
        /// <param name="utcTime">The UTC time, when this task should be executed</param>
        /// <param name="taskId">The task Id</param>
        /// <returns>Returns the handle to the task, which can be used to query the task for it's execution status.</returns>
        public Guid ScheduleTask(ISchedulable task, DateTime utcTime, Guid taskId)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            TaskInfo info;

            // An empty id means the caller wants a fresh one; a given id that is already in use
            // overwrites the map entry, but the earlier TaskInfo stays in its batch and still
            // runs.
            if (!taskId.Equals(Guid.Empty))
            {
                info = new TaskInfo(taskId, task, utcTime);
            }
            else
            {
                info = new TaskInfo(Guid.NewGuid(), task, utcTime);
            }

            lock (syncRoot)
            {
                // Tasks with an identical DateTime share one batch, and in batch mode run in the
                // order they were added.
                ArrayList taskList = scheduledTasks[utcTime] as ArrayList;
                if (taskList == null)
                {
                    taskList = new ArrayList();

                    scheduledTasks[utcTime] = taskList;
                }
                taskList.Add(info);
                taskIdMap[info.TaskId] = info;

                if (waitHandle == null)
                {
                    // No wait handle, that means that currentTimeStamp must
                    // also be maxvalue, (null, means nothing scheduled, so all 
                    // the state variables were reset)
                    WaitNext();
                }
                else if (waitHandle != null && utcTime < currentTimeStamp)
                {
                    // Unregister before registering anew, so the old wait cannot also fire for the
                    // time it was watching.
                    waitHandle.Unregister(null);
                    WaitNext();
                }
                return info.TaskId;
            }
        }
        /// <summary>
        /// Schedule a task, which should be executed at the specified UTC time.
        /// </summary>
        /// <param name="task">The task to be scheduled</param>
        /// <param name="utcTime">The UTC time, when this task should be executed</param>
        /// <returns>Returns the handle to the task, which can be used to query the task for it's execution status.</returns>
        public Guid ScheduleTask(ISchedulable task, DateTime utcTime)
        {
            return ScheduleTask(task, utcTime, Guid.Empty);
        }

        /// <summary>
        /// Cancel a scheduled task
        /// </summary>
        /// <param name="taskId">Task handle to cancel</param>
        /// <returns>The task, that the handle referred to, null, if the task couldn't be found</returns>
        public ISchedulable CancelTask(Guid taskId)
        {
            lock (syncRoot)
            {
                if (!taskIdMap.ContainsKey(taskId))
                {
                    return null;
                }

                TaskInfo info = (TaskInfo) taskIdMap[taskId];
                taskIdMap.Remove(taskId);

                // TimeStamp is the key the task was filed under, so its batch list is always
                // present while the id is still in the map.
                ArrayList taskList = scheduledTasks[info.TimeStamp] as ArrayList;
                taskList.Remove(info);

                if (taskList.Count == 0)
                {
                    scheduledTasks.Remove(info.TimeStamp);
                    // Only when the batch being waited on has become empty does the wait move on;
                    // cancelling from a later batch leaves the current timer alone.
                    if (currentTimeStamp == info.TimeStamp)
                    {
                        if (waitHandle != null)
                        {
                            waitHandle.Unregister(null);
                            waitHandle = null;
                        }
                        WaitNext();
                    }
                }
                return info.Task;
            }
        }

        /// <summary>
        /// Get a list of all scheduled tasks
        /// </summary>
        /// <returns>A list, containing all information on the scheduled tasks</returns>
        public TaskInfo[] GetAllScheduledTasks()
        {
            lock (syncRoot)
            {
                // Returns a snapshot copy, so callers can enumerate it while tasks keep being
                // added or run.
                TaskInfo[] infos = new TaskInfo[taskIdMap.Values.Count];
                taskIdMap.Values.CopyTo(infos, 0);

                return infos;
            }
        }

        /// <summary>
        /// Find a scheduled task - e.g. to check if a specific
        /// task is still scheduled.
        /// </summary>
        /// <param name="taskId">The id to identify the task</param>
        /// <returns>The task, null if the task was not found</returns>
        public ISchedulable FindTask(Guid taskId)
        {
            lock (syncRoot)
            {
                if (!taskIdMap.ContainsKey(taskId))
                {
                    return null;
                }

                return ((TaskInfo) taskIdMap[taskId]).Task;
            }
        }

        /// <summary>
        /// Cancel all tasks
        /// </summary>
        public void CancelAllTasks()
        {
            lock (syncRoot)
            {
                if (waitHandle != null)
                {
                    waitHandle.Unregister(null);
                    waitHandle = null;
                }

                // Resetting to MaxValue matches the null wait handle, so the next ScheduleTask
                // starts a fresh wait.
                currentTimeStamp = DateTime.MaxValue;
                scheduledTasks.Clear();
                taskIdMap.Clear();
            }
        }

        #endregion

        #endregion
        #region Private helper members

        /// <summary>
        /// Wait for next available event
        /// </summary>
        private void WaitNext()
        {
            // The lock is re-entrant, so callers that already hold it can call this directly.
            lock (syncRoot)
            {
                if (scheduledTasks.Count == 0)
                {
                    // Nothing more to do
                    return;
                }
                DateTime dt = (DateTime) scheduledTasks.GetKey(0);

                // A run time already past gives a zero timeout and the callback fires at once;
                // e.g. due 5 s ago gives ms = 0, due in 1.5 s gives ms = 1500.
                TimeSpan toWait = dt.Subtract(DateTime.UtcNow);
                if (toWait < TimeSpan.Zero)
                {
                    toWait = TimeSpan.Zero;
                }
                long ms = Convert.ToInt64(toWait.TotalMilliseconds);
                // The pool cannot wait longer than Int32.MaxValue ms; a capped wait fires early
                // and the callback arms a further wait for the remainder.
                if (ms > Int32.MaxValue)
                {
                    ms = Int32.MaxValue;
                }

                // executeOnlyOnce is true and waitObject is never signalled, so the callback fires
                // by timeout once; dt is passed as state to tell which batch it was for.
                waitHandle = ThreadPool.RegisterWaitForSingleObject(
                    waitObject, new WaitOrTimerCallback(WaitCallBack), dt, ms, true);

                // The callback compares its state against this; a mismatch means the wait was
                // replaced and the callback must do nothing.
                currentTimeStamp = dt;
            }
        }

        /// <summary>
        /// Callback called on event raised, that is, when a scheduled task should be started.
        /// </summary>
        /// <param name="state">State parameter, that should be the time, the task was scheduled to run at.</param>
        /// <param name="timedout">True, if the callback because of a timeout (should always happen...)</param>
        private void WaitCallBack(Object state, bool timedout)
        {
            try
            {
                DateTime scheduledTime = (DateTime) state;

                lock (syncRoot)
                {
                    // A capped wait ended before the batch is due; wait again for the rest.
                    if (currentTimeStamp == scheduledTime && DateTime.UtcNow < scheduledTime)
                    {
                        if (waitHandle != null)
                        {
                            waitHandle.Unregister(null);
                            waitHandle = null;
                        }
                        WaitNext();
                        return;
                    }
                }

                if (alwaysUseSeparateThreads)
                {
                    TaskInfo info = null;

                    lock (syncRoot)
                    {
                        // A stale callback from a wait that was unregistered or superseded;
                        // running here would take the wrong batch.
                        if (currentTimeStamp != scheduledTime)
                        {
                            return;
                        }

                        ArrayList taskList = scheduledTasks[scheduledTime] as ArrayList;

                        if (taskList != null)
                        {
                            // Only one task per callback; the rest of the same batch stays at key
                            // 0, so the following WaitNext fires again at once for it on another
                            // pool thread.
                            info = taskList[0] as TaskInfo;
                            // Remove it first thing, so if the called function schedules, then 
                            // we are sure that we didn't remove the new task

                            taskList.RemoveAt(0);
                            if (taskList.Count == 0)
                            {
                                scheduledTasks.Remove(scheduledTime);
                            }

                            taskIdMap.Remove(info.TaskId);

                            if (waitHandle != null)
                            {
                                waitHandle.Unregister(null);
                                waitHandle = null;
                            }
                        }

                        // Rearms before the task runs, outside the lock, so a long task does not
                        // hold back later times or the rest of its batch.
                        WaitNext();
                    }
                    if (info == null)
                    {
                        return;
                    }

                    try
                    {
                        // Runs outside the lock so the task may schedule or cancel on this
                        // scheduler without deadlock.
                        info.Task.ProcessTask(info.TaskId);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch
                    {
                        // Don't let any uncaught exceptions propagate below
                        // this point...
                    }
                }
                else
                {
                    // Run all tasks scheduled for this time.
                    ArrayList taskList = null;

                    lock (syncRoot)
                    {
                        if (currentTimeStamp != scheduledTime)
                        {
                            return;
                        }

                        taskList = scheduledTasks[scheduledTime] as ArrayList;

                        if (taskList != null)
                        {
                            // Remove it first thing, so if the called function schedules, then 
                            // we are sure that we didn't remove the new task
                            scheduledTasks.Remove(scheduledTime);

                            foreach (TaskInfo info in taskList)
                            {
                                taskIdMap.Remove(info.TaskId);
                            }

                            if (waitHandle != null)
                            {
                                waitHandle.Unregister(null);
                                waitHandle = null;
                            }
                        }
                        WaitNext();
                    }
                    if (taskList == null)
                    {
                        return;
                    }

                    // Tasks run one after another on this pool thread; a slow one delays the
                    // others in the same batch, which AlwaysUseSeparateThreads avoids.
                    foreach (TaskInfo info in taskList)
                    {
                        try
                        {
                            info.Task.ProcessTask(info.TaskId);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                            // Don't let any uncaught exceptions propagate below
                            // this point...
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // Don't let an uncaught exception propagate up
                // to "unknown" owners of the thread from which
                // the callback was executed.
            }
        }

        #endregion
        #region Dispose()

        /// <summary>
        /// IDisposable
        /// </summary>
        public void Dispose()
        {
            // Any pending wait stays registered here; cancel all tasks first if no callback should
            // fire after disposal.
            waitObject.Dispose();
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
