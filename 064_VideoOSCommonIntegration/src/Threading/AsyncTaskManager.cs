using System;
using System.Threading;

namespace VideoOS.Common.Integration.Threading
{
    /// <summary>
    /// Runs asynchronous tasks on pool threads. TaskProgress carries the progress that a task reports,
    /// TaskEnded its state once its worker returned with the result it set, or threw (Failed, with the
    /// exception). Workers poll AbortRequested through the callback they are given.
    /// </summary>
    public class AsyncTaskManager
    {
        private readonly object _lock = new object();
        private int _activeTasks;
        private volatile bool _abortRequested;

        public event EventHandler<TaskProgressEventArgs> TaskProgress;

        public event EventHandler<TaskEndedEventArgs> TaskEnded;

        public bool AbortRequested
        {
            get { return _abortRequested; }
            set { _abortRequested = value; }
        }

        /// <summary>
        /// The tasks begun that have not ended yet.
        /// </summary>
        public int NumberOfActiveTasks
        {
            get { lock (_lock) return _activeTasks; }
        }

        public void BeginTask(AsyncTask worker, TaskState state)
        {
            lock (_lock)
                _activeTasks++;
            ThreadPool.QueueUserWorkItem(_ => Run(worker, state));
        }

        /// <summary>
        /// Waits until no task runs; false when the timeout (in milliseconds, -1 for none) passed first.
        /// </summary>
        public bool WaitForZeroActiveTasks(int millisecondsTimeout)
        {
            lock (_lock)
            {
                while (_activeTasks > 0)
                {
                    if (!Monitor.Wait(_lock, millisecondsTimeout))
                        return false;
                }
                return true;
            }
        }

        private void Run(AsyncTask worker, TaskState state)
        {
            try
            {
                worker(state, (taskId, progress) => TaskProgress?.Invoke(this, new TaskProgressEventArgs(taskId, progress)), () => _abortRequested);
            }
            catch (Exception ex)
            {
                state.TaskException = ex;
                state.ResultStatus = TaskResultStatus.Failed;
            }
            finally
            {
                lock (_lock)
                {
                    _activeTasks--;
                    Monitor.PulseAll(_lock);
                }
            }
            TaskEnded?.Invoke(this, new TaskEndedEventArgs(state));
        }
    }

    /// <summary>
    /// A task waiting in a list: the worker to run and its state.
    /// </summary>
    public class TaskListItem
    {
        public TaskListItem(AsyncTask worker, TaskState state)
        {
            Worker = worker;
            State = state;
        }

        public AsyncTask Worker { get; }

        public TaskState State { get; }
    }

    public class TaskProgressEventArgs : EventArgs
    {
        public TaskProgressEventArgs(string taskId, int progress)
        {
            TaskID = taskId;
            Progress = progress;
        }

        public string TaskID { get; }

        public int Progress { get; }
    }

    public class TaskEndedEventArgs : EventArgs
    {
        public TaskEndedEventArgs(TaskState state)
        {
            State = state;
        }

        public TaskState State { get; }
    }
}
