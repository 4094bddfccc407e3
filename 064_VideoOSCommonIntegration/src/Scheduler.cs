namespace VideoOS.Common.Integration
{
    using System;
    using System.Collections;
    using System.Threading;

    /// <summary>
    /// Implements a generic scheduler that runs on a worker thread pool.
    /// 
    /// Scheduling delayed tasks in many places complicate debugging. Even if
    /// the Task Scheduling library made delayed scheduling of tasks easier to
    /// do, it is still hampering debugging. A generic scheduler is therefore
    /// used in certain cases.
    /// The biggest advantage of the generic scheduler over the delayed tasks is
    /// that we only use a single worker thread for all schedules. Another advantage
    /// is that it is easy to debug and cancel tasks. The scheduler limits each task
    /// to one-shot executions, but tasks may schedule themselves repeatedly if
    /// they wish to.
    /// </summary>
    public class TaskInfo
    {
        /// <summary>
        /// Task id
        /// </summary>
        public Guid TaskId;

        /// <summary>
        /// The task to be executed
        /// </summary>
        public ISchedulable Task;

        /// <summary>
        /// Timestamp in UTC to execute the task
        /// </summary>
        public DateTime TimeStamp;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskInfo"/> class.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="task">The task.</param>
        /// <param name="timeStamp">The time stamp.</param>
        public TaskInfo(Guid taskId, ISchedulable task, DateTime timeStamp)
        {
            TaskId = taskId;
            Task = task;
            TimeStamp = timeStamp;
        }
    }

    /// <summary>
    /// Provides a simple implementation of the IScheduler interface that uses the system registered wait on threadpool with callback and timerwait functionality
    /// </summary>
    public class Scheduler : IScheduler
    {
        /// <summary>
        /// One shared event is never signalled here, so each registered wait ends only by timeout
        /// and acts as a timer for the earliest timestamp.
        /// </summary>
        private readonly AutoResetEvent waitObject;
        private RegisteredWaitHandle waitHandle;
        private DateTime currentTimeStamp;
        /// <summary>
        /// Keys are UTC timestamps kept in ascending order; each value is the list of tasks due at
        /// exactly that instant.
        /// </summary>
        private readonly SortedList scheduledTasks;
        /// <summary>
        /// Maps task id to its TaskInfo so cancel and find avoid scanning the schedule; a task is
        /// in both structures or in neither.
        /// </summary>
        private readonly Hashtable taskIdMap;
        private bool alwaysUseSeparateThreads;

        /// <summary>
        /// Initializes a new instance of the <see cref="Scheduler"/> class.
        /// </summary>
        public Scheduler()
        {
            waitObject = new AutoResetEvent(false);
            waitHandle = null;
            // MaxValue means no wait is active, so any new task counts as earlier.
            currentTimeStamp = DateTime.MaxValue;
            scheduledTasks = new SortedList();
            taskIdMap = new Hashtable();
            alwaysUseSeparateThreads = false;
        }

        /// <summary>
        /// If set to true, each individual task is executed in its own
        /// thread. Otherwise, all tasks with the same timestamp are executed
        /// in a single thread.
        /// </summary>
        public bool AlwaysUseSeparateThreads
        {
            get => alwaysUseSeparateThreads;
            set => alwaysUseSeparateThreads = value;
        }

        /// <summary>Schedule a task to be processed at some point in the future.
        ///     <para>
        ///      This API is thread safe in the sense that multiple client threads
        ///      may safely insert tasks into the scheduler. Support for cancelling
        ///      tasks needs a custom generated ID for the task.
        ///     </para></summary><param name="task">delegate to be executed at a later time; may not be null</param><param name="delay">delay in milliseconds; must be non-negative</param><param name="taskId">user supplied unique task Id</param><returns>id of the scheduled task</returns>
        public Guid ScheduleTask(ISchedulable task, long delay, Guid taskId)
        {
            if (task == null)
                throw new ArgumentNullException("task");
            if (delay < 0L)
                throw new ArgumentException("The delay for a task passed to the scheduler must be non-negative", "delay");
            // The delay is added to the current UTC time; a delay of 1000 runs the task about one
            // second from now.
            return ScheduleTask(task, DateTime.UtcNow.AddMilliseconds((double)delay), taskId);
        }

        /// <summary>Schedule a task to be processed at some point in the future.
        ///     <para>
        ///      This API is thread safe in the sense that multiple client threads
        ///      may safely insert tasks into the scheduler. The API will return
        ///      a cancellation token that allows the client to cancel a scheduled
        ///      task.
        ///     </para></summary><param name="task">delegate to be executed at a later time; may not be null</param><param name="delay">delay in milliseconds; must be non-negative</param><returns>id of the scheduled task</returns>
        public Guid ScheduleTask(ISchedulable task, long delay) => ScheduleTask(task, delay, Guid.Empty);

        /// <summary>
        /// Schedule a task to be processed at some point in the future.
        ///             This API is thread safe in the sense that multiple client threads
        ///             may safely insert tasks into the scheduler.
        /// </summary>
        /// <param name="task"> delegate to be executed at a later time; may not be null.</param>
        /// <param name="delay">delay; must be non-negative.</param>
        /// <param name="taskId">user supplied unique task Id.</param>
        public Guid ScheduleTask(ISchedulable task, TimeSpan delay, Guid taskId)
        {
            if (task == null)
                throw new ArgumentNullException("task");
            if (delay < TimeSpan.Zero)
                throw new ArgumentException("The delay for a task passed to the scheduler must be non-negative", "delay");
            return ScheduleTask(task, DateTime.UtcNow.Add(delay), taskId);
        }

        /// <summary>
        /// Schedule a task to be processed at some point in the future.
        /// This API is thread safe in the sense that multiple client threads
        /// may safely insert tasks into the scheduler. The API will return
        /// a cancellation token that allows the client to cancel a scheduled
        /// task.
        /// </summary>
        /// <param name="task"> delegate to be executed at a later time; may not be null.</param>
        /// <param name="delay">delay; must be non-negative.</param>
        public Guid ScheduleTask(ISchedulable task, TimeSpan delay) => ScheduleTask(task, delay, Guid.Empty);

        /// <summary>
        /// Schedule a task to be processed at some point in the future.
        /// This API is thread safe in the sense that multiple client threads
        /// may safely insert tasks into the scheduler.
        /// </summary>
        /// <param name="task"> delegate to be executed at a later time; may not be null.</param>
        /// <param name="utcTime">Absolute time; must be in UTC norm.</param>
        /// <param name="taskId">user supplied unique task Id.</param>
        public Guid ScheduleTask(ISchedulable task, DateTime utcTime, Guid taskId)
        {
            if (task == null)
                throw new ArgumentNullException("task");
            // An empty id asks the scheduler to make one; reusing a caller id replaces the map
            // entry but leaves the older task queued.
            TaskInfo taskInfo = !taskId.Equals(Guid.Empty) ? new TaskInfo(taskId, task, utcTime) : new TaskInfo(Guid.NewGuid(), task, utcTime);
            lock (this)
            {
                if (!(scheduledTasks[utcTime] is ArrayList arrayList))
                {
                    arrayList = new ArrayList();
                    scheduledTasks[utcTime] = arrayList;
                }
                arrayList.Add(taskInfo);
                taskIdMap[taskInfo.TaskId] = taskInfo;
                // A new wait is only needed when none exists or the new task is earlier than the
                // one being waited for; later tasks are picked up after the current wait fires.
                if (waitHandle == null)
                    WaitNext();
                else if (waitHandle != null && utcTime < currentTimeStamp)
                {
                    // Unregistering without waiting means the old callback may still run; it exits
                    // early because currentTimeStamp no longer matches its state.
                    waitHandle.Unregister(null);
                    WaitNext();
                }
                return taskInfo.TaskId;
            }
        }

        /// <summary>
        /// Schedule a task to be processed at some point in the future.
        /// This API is thread safe in the sense that multiple client threads
        /// may safely insert tasks into the scheduler. The API will return
        /// a cancellation token that allows the client to cancel a scheduled
        /// task.
        /// </summary>
        /// <param name="task">delegate to be executed at a later time; may not be null</param><param name="utcTime">absolute time; must be in UTC norm</param><returns>id of the scheduled task</returns>
        public Guid ScheduleTask(ISchedulable task, DateTime utcTime) => ScheduleTask(task, utcTime, Guid.Empty);

        /// <summary>
        /// Cancel a scheduled task. This API is thread-safe. Concurrent clients may cancel
        /// tasks at the same time. This API does not support proactive cancellation, i.e.,
        /// if the scheduling thread has already started executing the task, then the
        /// cancellation will be block until the task finished.
        /// </summary>
        /// <param name="taskId">cancellation token</param><returns>task if cancellation was successfull; null if it was too late to cancel</returns>
        public ISchedulable CancelTask(Guid taskId)
        {
            lock (this)
            {
                if (!taskIdMap.ContainsKey(taskId))
                    return null;
                TaskInfo taskInfo = (TaskInfo)taskIdMap[taskId];
                taskIdMap.Remove(taskId);
                ArrayList arrayList = scheduledTasks[taskInfo.TimeStamp] as ArrayList;
                arrayList.Remove(taskInfo);
                if (arrayList.Count == 0)
                {
                    scheduledTasks.Remove(taskInfo.TimeStamp);
                    // Only when the emptied slot is the one being waited on must the wait move to
                    // the next timestamp.
                    if (currentTimeStamp == taskInfo.TimeStamp)
                    {
                        if (waitHandle != null)
                        {
                            waitHandle.Unregister(null);
                            waitHandle = null;
                        }
                        WaitNext();
                    }
                }
                return taskInfo.Task;
            }
        }

        /// <summary>
        /// The intent with this API is to provide debugging support for
        /// any client of this generic API to support exposing this state.
        /// </summary>
        public TaskInfo[] GetAllScheduledTasks()
        {
            lock (this)
            {
                TaskInfo[] taskInfoArray = new TaskInfo[taskIdMap.Values.Count];
                taskIdMap.Values.CopyTo(taskInfoArray, 0);
                return taskInfoArray;
            }
        }

        /// <summary>
        /// Find a scheduled task by Guid.
        /// </summary>
        public ISchedulable FindTask(Guid taskId)
        {
            lock (this)
            {
                if (!taskIdMap.ContainsKey(taskId))
                    return null;
                return ((TaskInfo)taskIdMap[taskId]).Task;
            }
        }

        /// <summary>
        /// Cancel all scheduled tasks on the scheduler queue.
        /// </summary>
        public void CancelAllTasks()
        {
            lock (this)
            {
                if (waitHandle != null)
                {
                    waitHandle.Unregister(null);
                    waitHandle = null;
                }
                currentTimeStamp = DateTime.MaxValue;
                scheduledTasks.Clear();
                taskIdMap.Clear();
            }
        }

        private void WaitNext()
        {
            lock (this)
            {
                if (scheduledTasks.Count == 0)
                    return;
                // Index 0 of the sorted list is the earliest due time.
                DateTime timestamp = (DateTime)scheduledTasks.GetKey(0);
                TimeSpan timeSpan = timestamp.Subtract(DateTime.UtcNow);
                // Overdue timestamps are clamped to zero so the wait fires at once instead of
                // failing on a negative timeout.
                if (timeSpan < TimeSpan.Zero)
                    timeSpan = TimeSpan.Zero;
                long num = Convert.ToInt64(timeSpan.TotalMilliseconds);
                // The pool cannot wait longer than Int32.MaxValue ms; a capped wait fires early
                // and the callback arms a further wait for the remainder.
                if (num > int.MaxValue)
                    num = int.MaxValue;
                // Executes only once; the callback always re-arms through WaitNext for the next
                // timestamp.
                waitHandle = ThreadPool.RegisterWaitForSingleObject(waitObject, WaitCallBack, timestamp, num, true);
                currentTimeStamp = timestamp;
            }
        }

        private void WaitCallBack(object state, bool timedout)
        {
            try
            {
                DateTime dateTime = (DateTime)state;
                lock (this)
                {
                    // A capped wait ended before the slot is due; wait again for the rest.
                    if (currentTimeStamp == dateTime && DateTime.UtcNow < dateTime)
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
                    TaskInfo taskInfo = null;
                    lock (this)
                    {
                        // A callback from a wait that was replaced or cancelled carries a stale
                        // timestamp and does nothing.
                        if (currentTimeStamp != dateTime)
                            return;
                        if (scheduledTasks[dateTime] is ArrayList arrayList)
                        {
                            // Only the first task is taken; the rest of the slot stays queued, and
                            // WaitNext re-arms with zero delay so each runs on its own callback.
                            taskInfo = arrayList[0] as TaskInfo;
                            arrayList.RemoveAt(0);
                            if (arrayList.Count == 0)
                                scheduledTasks.Remove(dateTime);
                            taskIdMap.Remove(taskInfo.TaskId);
                            if (waitHandle != null)
                            {
                                waitHandle.Unregister(null);
                                waitHandle = null;
                            }
                        }
                        WaitNext();
                    }
                    if (taskInfo == null)
                        return;
                    try
                    {
                        // Tasks run outside the lock so they can schedule or cancel other tasks
                        // without deadlock.
                        taskInfo.Task.ProcessTask(taskInfo.TaskId);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Out-of-memory is rethrown; every other task exception is swallowed so
                        // one failing task cannot stop the scheduler.
                        throw;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    ArrayList arrayList;
                    lock (this)
                    {
                        if (currentTimeStamp != dateTime)
                            return;
                        arrayList = scheduledTasks[dateTime] as ArrayList;
                        // The whole slot is removed at once, so cancelling any of these tasks now
                        // returns null even before it runs.
                        scheduledTasks.Remove(dateTime);
                        foreach (TaskInfo taskInfo in arrayList)
                            taskIdMap.Remove(taskInfo.TaskId);
                        if (waitHandle != null)
                        {
                            waitHandle.Unregister(null);
                            waitHandle = null;
                        }
                        WaitNext();
                    }
                    if (arrayList == null)
                        return;
                    // All tasks due at the same instant run one after another on this thread, in
                    // the order they were scheduled.
                    foreach (TaskInfo info in arrayList)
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
            }
        }
    }
}
