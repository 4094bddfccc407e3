using System.Collections.Generic;

namespace VideoOS.Installer.Core.Task
{
    /// <summary>
    /// A task that runs its tasks one after another, in the order they were added. The first
    /// task that ends in Error or TerminatedByUser ends the suite with that result and its
    /// LastError, and the tasks after it do not run; otherwise the suite ends in Warning (with the
    /// last warning) when a task did, else in Success.
    /// </summary>
    public class TaskSuite : Task
    {
        protected List<Task> _tasks = new List<Task>();

        public List<Task> Tasks => _tasks;

        /// <summary>
        /// The task that runs now, or null between tasks.
        /// </summary>
        public Task CurrentTask { get; private set; }

        public void AddTask(Task task)
        {
            _tasks.Add(task);
        }

        public void ClearAllTasks()
        {
            _tasks.Clear();
        }

        protected override void DoRun()
        {
            _result = TaskResult.Success;
            for (int i = 0; i < _tasks.Count; i++)
            {
                Task task = _tasks[i];
                CurrentTask = task;
                TaskResult result = task.Start();
                CurrentTask = null;
                if (result == TaskResult.Error || result == TaskResult.TerminatedByUser)
                {
                    _result = result;
                    LastError = task.LastError;
                    return;
                }
                if (result == TaskResult.Warning)
                {
                    _result = TaskResult.Warning;
                    LastWarning = task.LastWarning;
                }
                DoRunUpdate(i);
            }
        }

        /// <summary>
        /// Stops the task that runs now as well, so the suite ends with its result.
        /// </summary>
        public override TaskResult Stop()
        {
            CurrentTask?.Stop();
            return base.Stop();
        }

        /// <summary>
        /// Called after the task at the given index has run and the suite goes on, so a subclass
        /// can hand its results to the next task.
        /// </summary>
        protected virtual void DoRunUpdate(int currentTask)
        {
        }
    }
}
