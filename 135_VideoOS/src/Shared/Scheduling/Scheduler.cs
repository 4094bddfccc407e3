using System;
using System.Collections;
using System.Threading;

namespace VideoOS.Shared.Scheduling
{
    /// <summary>
    /// The Scheduler class schedules tasks to be executed at a specified point in time.
    /// </summary>
    public class Scheduler
    {
        #region Private Fields

        /// <summary>
        /// Never signalled by this class, so every registered wait ends by timeout; it only exists
        /// because RegisterWaitForSingleObject needs a handle.
        /// </summary>
        private AutoResetEvent waitObject; // used by WaitForSingleObject
        private RegisteredWaitHandle waitHandle; // handle returned by .Net ThreadPool call

        private DateTime currentTimeStamp; // current time we are waiting for - needed to detect if we should cancel current wait and insert a new earlier time
        /// <summary>
        /// Keys are UTC DateTime values, so GetKey(0) is always the earliest pending slot; tasks
        /// sharing an exact timestamp share one ArrayList in insertion order.
        /// </summary>
        private SortedList scheduledTasks; // sorted map with the key the timestamp for when the scheduled scheduledTasks should run, and the value is an array list of scheduled scheduledTasks for that timestamp
        /// <summary>
        /// Must hold exactly the tasks that appear in scheduledTasks; every add or remove touches
        /// both collections under the same lock.
        /// </summary>
        private Hashtable taskIdMap; // map to quickly locate a scheduled task based on its Guid. Key is the TaskId, and value is a TaskInfo

        private bool alwaysUseSeparateThreads; // set to true to cause every task in a particular time slot to be executed on separate threads)
        #endregion

        #region Construction
        /// <summary>
        /// Constructs a new instance of a scheduler
        /// </summary>
        public Scheduler()
        {
            waitObject = new AutoResetEvent(false);
            waitHandle = null;

            // MaxValue means "no wait registered", so any real timestamp compares as earlier.
            currentTimeStamp = DateTime.MaxValue;
            scheduledTasks = new SortedList();

            taskIdMap = new Hashtable();

            alwaysUseSeparateThreads = false;
        }
        #endregion

        #region Public methods and properties

        /// <summary>
        /// Set to true to always execute the processing of each scheduled task for a particular time slot on separate threads.
        /// </summary>
        /// <remarks>
        /// Should only be set to true in cases where each of the individual tasks takes far longer to execute
        /// than the small amount of overhead incurred in spinning up new threads
        /// </remarks>
        public bool AlwaysUseSeparateThreads
        {
            get { return alwaysUseSeparateThreads; }
            set { alwaysUseSeparateThreads = value; }
        }

        /// <summary>
        /// Schedules a task to execute after a delay.
        /// </summary>
        /// <param name="task">The task that is to be scheduled.</param>
        /// <param name="delay">The delay (in milliseconds) from now until which time the task should be scheduled.</param>
        /// <returns>A unique task identifier to be used for cancellation of the task.</returns>
        public Guid ScheduleTask(ISchedulable task, long delay)
        {
            if (task == null)
            {
                throw new ArgumentNullException("The task to schedule cannot be null");
            }

            if (delay < 0)
            {
                throw new ArgumentException("The delay for a task passed to the scheduler must be non-negative");
            }

            // Converted to an absolute UTC time here, so a delay of 0 lands at "now" and WaitNext
            // clamps it to an immediate timeout.
            DateTime utcTime = DateTime.UtcNow.AddMilliseconds(delay);

            return ScheduleTask(task, utcTime);
        }

        /// <summary>
        /// Schedules a task to execute after a delay specified as timespan
        /// </summary>
        /// <param name="task">The task that is to be scheduled.</param>
        /// <param name="delay">The delay (as timespan) from now until which time the task should be scheduled.</param>
        /// <returns>A unique task identifier to be used for cancellation of the task.</returns>
        public Guid ScheduleTask(ISchedulable task, TimeSpan delay)
        {
            if (task == null)
            {
                throw new ArgumentNullException("The task to schedule cannot be null");
            }

            if (delay < TimeSpan.Zero)
            {
                throw new ArgumentException("The delay for a task passed to the scheduler must be non-negative");
            }

            DateTime utcTime = DateTime.UtcNow.Add(delay);

            return ScheduleTask(task, utcTime);
        }

        /// <summary>
        /// Schedules a task to execute at a specified date and time.
        /// </summary>
        /// <param name="task">The task that is to be scheduled.</param>
        /// <param name="utcTime">The time (specified as UTC) at which the task should execute.</param>
        /// <returns>A unique task identifier to be used for cancellation of the task.</returns>
        public Guid ScheduleTask(ISchedulable task, DateTime utcTime)
        {
            if (task == null)
            {
                throw new ArgumentNullException("The task to schedule cannot be null");
            }

            // The Guid is generated before the lock; duplicates are not checked, as taskIdMap
            // would just overwrite.
            TaskInfo scheduledTask = new TaskInfo(Guid.NewGuid(), task, utcTime);

            lock (this)
            {
                // Exact DateTime equality groups tasks; times differing by one tick go into
                // separate slots.
                ArrayList taskList = scheduledTasks[utcTime] as ArrayList;
                if (taskList == null)
                {
                    // we don't already have tasks scheduled for that time, so create a new entry for it
                    taskList = new ArrayList();
                    scheduledTasks[utcTime] = taskList;
                }
                taskList.Add(scheduledTask);
                taskIdMap[scheduledTask.TaskId] = scheduledTask;

                // Null means no pending wait (first task, or the last slot was drained or
                // cancelled), so a new one must be registered.
                if (waitHandle == null)
                {
                    WaitNext();
                }
                else
                {
                    // A later time needs no action: the existing wait fires first and WaitNext
                    // then picks up the next slot.
                    if (waitHandle != null && utcTime < currentTimeStamp)
                    {
                        // we got a more immediate task than the one currently scheduled for
                        // so unregister the existing wait so that we can establish a new
                        waitHandle.Unregister((WaitHandle) null);
                        // Unregister does not clear waitHandle, but WaitNext overwrites it and
                        // currentTimeStamp, so a late callback from the old wait is rejected by
                        // the timestamp check.
                        WaitNext();
                    }
                }
                return scheduledTask.TaskId;
            }
        }

        /// <summary>
        /// Cancels a scheduled task.
        /// </summary>
        /// <param name="taskId">The unique task identifier of the task to cancel.</param>
        /// <returns>The task that was cancelled or <c>null</c> if the taskId did not match any scheduled task.</returns>
        public ISchedulable CancelTask(Guid taskId)
        {
            lock (this)
            {
                // Also returns null for a task already picked up by WaitCallBack, since that
                // removes it from the map before running it.
                if (!taskIdMap.ContainsKey(taskId))
                {
                    // the task pretty much has to have run already if we don't find it
                    return null;
                }

                // first we find the task we are to cancel and remove it from the map
                TaskInfo cancelledTask = (TaskInfo) taskIdMap[taskId];
                taskIdMap.Remove(taskId);

                // now we find the scheduled task entry for that time slot and remove the particular cancelled task
                ArrayList taskList = scheduledTasks[cancelledTask.TimeStamp] as ArrayList;
                // Cancelling one of several tasks in the current slot keeps the wait, because the
                // slot still has work.
                taskList.Remove(cancelledTask);
                if (taskList.Count == 0)
                {
                    // we just removed the last scheduled task for that time slot so remove the time slot entry
                    scheduledTasks.Remove(cancelledTask.TimeStamp);

                    // Only the slot being waited for forces a re-wait; removing a later empty slot
                    // leaves the current wait valid.
                    if (currentTimeStamp == cancelledTask.TimeStamp)
                    {
                        // the time slot we were waiting for is gone
                        // so we need to cancel our wakeup call and pick a new one
                        if (waitHandle != null)
                        {
                            waitHandle.Unregister((WaitHandle) null);
                            waitHandle = null;
                        }
                        WaitNext();
                    }
                }

                return cancelledTask.Task;
            }
        }

        /// <summary>
        /// Gets a list of all the currently scheduled tasks.
        /// </summary>
        /// <returns>An array of TaskInfo with information about all currently scheduled tasks.</returns>
        public TaskInfo[] GetAllScheduledTasks()
        {
            lock (this)
            {
                // Snapshot taken under the lock; order follows the Hashtable, not the scheduled
                // time.
                TaskInfo[] list = new TaskInfo[taskIdMap.Values.Count];
                taskIdMap.Values.CopyTo(list, 0);
                return list; 
            }        
        }

        /// <summary>
        /// Searches for a scheduled task with a particular TaskId
        /// </summary>
        /// <param name="taskId">The TaskId to search for</param>
        /// <returns>The scheduled task or <c>null</c> if the TaskId was not found.</returns>
        public ISchedulable FindTask(Guid taskId)
        {
            lock (this)
            {
                if (!taskIdMap.ContainsKey(taskId))
                {
                    // the task pretty much has to have run already if we don't find it
                    return null;
                }

                TaskInfo task = (TaskInfo) taskIdMap[taskId];
                return task.Task;
            }
        }

        /// <summary>
        /// Cancels all scheduled tasks
        /// </summary>
        public void CancelAllTasks()
        {
            lock (this)
            {
                if (waitHandle != null)
                {
                    waitHandle.Unregister((WaitHandle)null);
                    waitHandle = null;
                }

                // Reset so the next ScheduleTask sees no current slot and registers a fresh wait.
                currentTimeStamp = DateTime.MaxValue;
                scheduledTasks.Clear();
                taskIdMap.Clear();
            }
        }
        #endregion

        #region Private helper methods

        /// <summary>
        /// Finds the next timestamp to wait for and setup the WaitOrTimer wait.
        /// </summary>
        /// <remarks>
        /// Must only be called from within a lock!
        /// </remarks>
        private void WaitNext()
        {
            // Re-entrant lock: callers already hold it, so this only nests and never blocks.
            lock (this)
            {
                if (scheduledTasks.Count == 0)
                {
                    // no need to set up a wait since we have no scheduled tasks
                    return;
                }

                // Index 0 of the SortedList is the earliest time, e.g. with keys 10:00 and 10:05
                // the wait targets 10:00.
                DateTime nextTimeStamp = (DateTime) scheduledTasks.GetKey(0);
                TimeSpan timeToWait = nextTimeStamp.Subtract(DateTime.UtcNow);

                // if we have planned many things ahead, we might have skipped past the timestamp
                // of our first scheduled item, so we will need to execute that immediately
                if (timeToWait < TimeSpan.Zero)
                    timeToWait = TimeSpan.Zero;
                // The pool cannot wait longer than Int32.MaxValue ms; a capped wait fires early
                // and the callback arms a further wait for the remainder.
                if (timeToWait > TimeSpan.FromMilliseconds(int.MaxValue))
                    timeToWait = TimeSpan.FromMilliseconds(int.MaxValue);

                // wait with the TimeSpan overload of RegisterWaitForSingleObject and execute only once
                // (waitHandle.Unregister() is used to cancel it when needed)
                waitHandle = ThreadPool.RegisterWaitForSingleObject(waitObject, new WaitOrTimerCallback(WaitCallBack),
                    nextTimeStamp, timeToWait, true);
                currentTimeStamp = nextTimeStamp;
            }
        }

        /// <summary>
        /// Represents the method to execute when one of the AutoResetEvents are signalled or
        /// the timeout elapsed.
        /// </summary>
        /// <param name="state">The timestamp the wait was registered for.</param>
        /// <param name="timedout">True if the wait timed out.</param>
        private void WaitCallBack(object state, bool timedout)
        {
            // To detect spuriously signaled events and start non-blocking asynchronous tasks

            // state should contain the timestamp that our wait was - if this has been changed by another
            // thread in the meantime, we are acting on an old flag so just ignore it
            DateTime calledWaitFor = (DateTime) state;
            lock (this)
            {
                // A capped wait ended before the slot is due; wait again for the rest.
                if (currentTimeStamp == calledWaitFor && DateTime.UtcNow < calledWaitFor)
                {
                    if (waitHandle != null)
                    {
                        waitHandle.Unregister((WaitHandle) null);
                        waitHandle = null;
                    }
                    WaitNext();
                    return;
                }
            }
            // Read outside the lock; changing the property between fires switches mode only for
            // later callbacks.
            if (alwaysUseSeparateThreads)
            {
                // executing the scheduled tasks on separate threads is rarely efficient because the
                // scheduled tasks are typically quick, so the overhead of creating new threads
                // would easily cost more than what is gained by parallel execution.

                TaskInfo task = null;
                // Only one task is taken per callback; WaitNext then re-registers for the same
                // slot if tasks remain, so each further task of that slot runs on its own pool
                // thread after a zero wait.
                lock (this)
                {
                    // the state needs to match what we are scheduled for (since we might have inserted an earlier timestamp)
                    if (currentTimeStamp != calledWaitFor)
                        return;

                    ArrayList taskList = scheduledTasks[calledWaitFor] as ArrayList;
                    if (taskList != null)
                    {
                        // remove the first scheduled task for this time slot from all our internal maps
                        task = taskList[0] as TaskInfo;
                        taskList.RemoveAt(0);
                        if (taskList.Count == 0)
                        {
                            scheduledTasks.Remove(calledWaitFor);
                        }
                        taskIdMap.Remove(task.TaskId);

                        // unregister the wait order since it has just been signaled
                        if (waitHandle != null)
                        {
                            waitHandle.Unregister((WaitHandle) null);
                            waitHandle = null;
                        }
                    }

                    // setup our continued wait for the next timestamp in the scheduledTasks list
                    WaitNext();
                    if (task == null)
                    {
                        return;
                    }
                }

                // ProcessTask runs outside the lock so a task may call back into the scheduler
                // (e.g. schedule or cancel) without deadlock.
                try
                {
                    task.Task.ProcessTask(task.TaskId);
                }
                catch
                {
                }
            }
            else
            {
                // Execute all scheduled tasks for this time slot on the same thread (the one that was started from the thread pool)
                // This does NOT scale to longer running jobs, but since our scheduled tasks are extremely quick, we will save
                // quite extensively on the overhead of creating a new thread for each of those

                ArrayList tasksAtTimeStamp;
                lock (this)
                {
                    // the state needs to match what we are scheduled for (since we might have inserted an earlier timestamp)
                    if (currentTimeStamp != calledWaitFor)
                        return;

                    tasksAtTimeStamp = scheduledTasks[calledWaitFor] as ArrayList;

                    // remove the current timeslot and all its tasks so that we do not have to lock while processing them
                    scheduledTasks.Remove(calledWaitFor);
                    foreach (TaskInfo ti in tasksAtTimeStamp ?? new ArrayList())
                    {
                        taskIdMap.Remove(ti.TaskId);
                    }

                    // unregister the wait order since it has just been signaled
                    if (waitHandle != null)
                    {
                        waitHandle.Unregister((WaitHandle) null);
                        waitHandle = null;
                    }

                    // setup our continued wait for the next timestamp in the scheduledTasks list
                    WaitNext();
                }

                if (tasksAtTimeStamp == null)
                    return;

                // execute the scheduled tasks
                foreach (TaskInfo ti in tasksAtTimeStamp)
                {
                    try
                    {
                        ti.Task.ProcessTask(ti.TaskId);
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion
    }

}
