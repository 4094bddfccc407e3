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
            foreach (Task task in _tasks)
            {
                TaskResult result = task.Start();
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
            }
        }
    }
}
