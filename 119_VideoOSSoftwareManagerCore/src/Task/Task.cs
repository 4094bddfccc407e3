using System;
using VideoOS.SoftwareManager.Core.Observer;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// The base of every Software Manager task. Start runs PreRun, DoRun and PostRun on the
    /// caller's thread and tells the observers when the task starts and when it ends. An exception
    /// from a step ends the run with TaskResult.Error and is kept in LastError. A run that sets no
    /// result ends with Warning when a step stored a LastWarning, with TerminatedByUser when the
    /// task was stopped, else with Success.
    /// </summary>
    public abstract class Task : Observable
    {
        protected Guid _id = Guid.NewGuid();
        protected TaskResult _result = TaskResult.Unknown;
        private TaskStatus _status = TaskStatus.NotStarted;
        private volatile bool _terminate;
        private volatile bool _paused;

        public Guid Id
        {
            get { return _id; }
        }

        public TaskResult Result
        {
            get { return _result; }
        }

        public TaskStatus Status
        {
            get { return _status; }
            protected set { _status = value; }
        }

        /// <summary>
        /// The exception that ended the last run in failure.
        /// </summary>
        public Exception LastError { get; protected set; }

        /// <summary>
        /// A failure that a step chose to report without failing the task.
        /// </summary>
        public Exception LastWarning { get; protected set; }

        /// <summary>
        /// When set, a task suite goes on with its next task after this task fails.
        /// </summary>
        public bool ContinueOnError { get; set; }

        /// <summary>
        /// When set, an observer shows a failure of this task as a warning.
        /// </summary>
        public bool ShowErrorWithWarningColor { get; set; }

        /// <summary>
        /// True once Stop was called; a running step ends where it checks this.
        /// </summary>
        protected bool Terminate
        {
            get { return _terminate; }
        }

        /// <summary>
        /// True between Pause and Resume; a running step waits where it checks this.
        /// </summary>
        protected bool Paused
        {
            get { return _paused; }
        }

        public virtual TaskResult Start()
        {
            _result = TaskResult.Unknown;
            LastError = null;
            LastWarning = null;
            Status = TaskStatus.Running;
            NotifyObservers();
            try
            {
                if (Constants.AUDITLOG_ENABLED)
                    Utils.Utils.TaskLog.TaskPreRun("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now);
                PreRun();
                if (Constants.AUDITLOG_ENABLED)
                    Utils.Utils.TaskLog.TaskRun("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now);
                DoRun();
                if (Constants.AUDITLOG_ENABLED)
                    Utils.Utils.TaskLog.TaskPostRun("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now);
                PostRun();
                if (_result == TaskResult.Unknown)
                {
                    _result = _terminate ? TaskResult.TerminatedByUser : LastWarning != null ? TaskResult.Warning : TaskResult.Success;
                }
            }
            catch (Exception e)
            {
                LastError = e;
                _result = TaskResult.Error;
            }
            LogEnd();
            Status = TaskStatus.Completed;
            NotifyObservers();
            return _result;
        }

        /// <summary>
        /// Asks the task to end; it ends where its steps check Terminate.
        /// </summary>
        public virtual void Stop()
        {
            _terminate = true;
            _paused = false;
            Status = TaskStatus.Terminating;
            NotifyObservers();
        }

        public virtual void Pause()
        {
            _paused = true;
            Status = TaskStatus.Paused;
            NotifyObservers();
        }

        public virtual void Resume()
        {
            _paused = false;
            Status = TaskStatus.Running;
            NotifyObservers();
        }

        protected abstract void PreRun();

        protected abstract void DoRun();

        protected abstract void PostRun();

        private void LogEnd()
        {
            if (!Constants.AUDITLOG_ENABLED)
                return;
            var log = Utils.Utils.TaskLog;
            switch (_result)
            {
                case TaskResult.Success:
                    log.TaskEndedSucces("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now);
                    break;
                case TaskResult.Error:
                    log.TaskEndedFailure("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now, LastError != null ? LastError.Message : "", LastError != null ? LastError.StackTrace : "");
                    break;
                case TaskResult.TerminatedByUser:
                    log.TaskEndedTerminatedByUser("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now);
                    break;
                case TaskResult.Warning:
                    log.TaskEndedWarning("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now, LastWarning != null ? LastWarning.Message : "");
                    break;
                default:
                    log.TaskEndedUnknown("TOKEN", _id.ToString(), GetType().ToString(), "", "", DateTime.Now);
                    break;
            }
        }
    }
}
