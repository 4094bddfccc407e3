using VideoOS.Installer.Core.Observer;

namespace VideoOS.Installer.Core.Task
{
    /// <summary>
    /// The base of every installer task: Start runs PreRun, DoRun and PostRun in turn, and the
    /// observers hear when the task starts and when it ends. A subclass sets _result.
    /// </summary>
    public class Task : Observable
    {
        /// <summary>
        /// The outcome of the run, set by the subclass.
        /// </summary>
        protected TaskResult _result = TaskResult.Unknown;

        public TaskResult Result => _result;

        public TaskStatus Status { get; protected set; } = TaskStatus.NotStarted;

        /// <summary>
        /// Runs the task on the caller's thread. An exception from a step ends the run and
        /// reaches the caller; the task is marked completed all the same.
        /// </summary>
        public virtual TaskResult Start()
        {
            Status = TaskStatus.Running;
            NotifyObservers();
            try
            {
                PreRun();
                DoRun();
                PostRun();
            }
            finally
            {
                Status = TaskStatus.Completed;
                NotifyObservers();
            }
            return _result;
        }

        /// <summary>
        /// Marks the task as terminating; a running step stops where it checks for that.
        /// </summary>
        public virtual TaskResult Stop()
        {
            Status = TaskStatus.Terminating;
            NotifyObservers();
            return _result;
        }

        protected virtual void PreRun()
        {
        }

        protected virtual void DoRun()
        {
        }

        protected virtual void PostRun()
        {
        }
    }
}
