/*
 * Collects TaskObjects in a lock-guarded list and runs them in batches. TaskFunc, handed to the
 * CycleTaskMember, drains the list and calls each task's Action. When the cycle task is not
 * cycling, Enqueue drains at once and calls Failed instead, and Stop does the same after
 * signalling the cycle task, so Start must be called before Actions run.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Queues the tasks in a safe way.
    /// </summary>
    public class TaskQueue<T>
    {
        private readonly CycleTaskMember _cycleTask;
        private readonly List<TaskObject<T>> _tasksList = new List<TaskObject<T>>();
        private readonly object _lockObject = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        public TaskQueue()
        {
            _cycleTask = new CycleTaskMember(TaskFunc, null, null, 10);
        }

        private void TaskFunc()
        {
            TaskFuncExt();
        }

        private void TaskFuncExt(bool action = true)
        {
            List<TaskObject<T>> tasksCopy;
            lock (_lockObject)
            {
                // Copying and clearing under the lock lets callbacks run outside it, so a callback
                // that calls Enqueue cannot block on the lock; tasks added meanwhile wait for the
                // next drain.
                tasksCopy = new List<TaskObject<T>>(_tasksList);
                _tasksList.Clear();
            }
            foreach (TaskObject<T> taskObject in tasksCopy)
            {
                try
                {
                    if(action)
                        taskObject.Action(taskObject.State);
                    else
                        taskObject.Failed(taskObject.State);
                }
                catch (Exception ex)
                {
                    // One task throwing is logged and the remaining tasks in the batch still run.
                    Log.Error("WebSocketExt.TaskFunc", $"Error with message: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Enqueue task the queue
        /// </summary>
        public void Enqueue(TaskObject<T> taskObject)
        {
            lock (_lockObject)
            {
                _tasksList.Add(taskObject);
            }

            // Besides the new task, this also fails every other task still pending.
            if (!_cycleTask.IsCycling)
            {
                TaskFuncExt(false);
            }
        }

        /// <summary>
        /// Stop and do all remaining tasks
        /// </summary>
        public void Stop()
        {
            _cycleTask.SignalTaskToStop();
            TaskFuncExt(false);
        }

        /// <summary>
        /// Start queue
        /// </summary>
        public void Start()
        {
            _cycleTask.StartTask();
        }
    }
}
