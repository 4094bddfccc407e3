using System.Collections.Generic;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// A task that runs its child tasks one after another. A subclass queues them (usually in
    /// PreRun) and may look at each finished child in DoRunUpdate, where it can insert follow-up
    /// tasks. A failing child ends the suite with its error, unless the child is marked
    /// ContinueOnError, which leaves only a warning.
    /// </summary>
    public abstract class TaskSuite : Task
    {
        protected List<Task> _tasks = new List<Task>();
        private volatile Task _currentTask;

        public void AppendTask(Task task)
        {
            _tasks.Add(task);
        }

        public void InsertTask(int index, Task task)
        {
            _tasks.Insert(index, task);
        }

        protected override void PreRun()
        {
        }

        protected override void DoRun()
        {
            // The count is read on every pass, since DoRunUpdate may add tasks.
            for (int i = 0; i < _tasks.Count && !Terminate; i++)
            {
                var task = _tasks[i];
                _currentTask = task;
                task.Start();
                _currentTask = null;
                if (task.Result == TaskResult.Error)
                {
                    if (task.ContinueOnError)
                    {
                        LastWarning = task.LastError;
                    }
                    else
                    {
                        LastError = task.LastError;
                        _result = TaskResult.Error;
                    }
                }
                else if (task.Result == TaskResult.Warning)
                {
                    LastWarning = task.LastWarning;
                }

                DoRunUpdate(i);
                if (_result == TaskResult.Error)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Called after the task at the given index has run.
        /// </summary>
        protected virtual void DoRunUpdate(int currentTask)
        {
        }

        protected override void PostRun()
        {
        }

        public override void Stop()
        {
            base.Stop();
            _currentTask?.Stop();
        }

        public override void Pause()
        {
            base.Pause();
            _currentTask?.Pause();
        }

        public override void Resume()
        {
            base.Resume();
            _currentTask?.Resume();
        }
    }
}
