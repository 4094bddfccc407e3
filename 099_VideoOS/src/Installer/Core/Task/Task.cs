using System;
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

        /// <summary>
        /// Tells this task from the others of a suite.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();

        public TaskResult Result => _result;

        public TaskStatus Status { get; protected set; } = TaskStatus.NotStarted;

        /// <summary>
        /// The exception that made the task fail, or that a subclass recorded as its failure.
        /// </summary>
        public Exception LastError { get; protected set; }

        /// <summary>
        /// The last problem that the task reported without failing.
        /// </summary>
        public Exception LastWarning { get; protected set; }

        /// <summary>
        /// Runs the task on the caller's thread. An exception from a step ends the run: it is kept
        /// in LastError and the task ends in Error. The task is marked completed either way.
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
                // A task that was stopped and set no result of its own ends as stopped by the user.
                if (_result == TaskResult.Unknown && Status == TaskStatus.Terminating)
                    _result = TaskResult.TerminatedByUser;
            }
            catch (Exception e)
            {
                LastError = e;
                _result = TaskResult.Error;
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

        /// <summary>
        /// Marks the task as paused; a running step waits where it checks for that.
        /// </summary>
        public virtual void Pause()
        {
            Status = TaskStatus.Paused;
            NotifyObservers();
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
