using System;
using System.Threading.Tasks;

namespace VideoOS.Mobile.Portable.Utilities.Async
{
    /// <summary>
    /// A class for performing jobs in background tasks. Max number of jobs (action executions)
    /// can be set through MaxNumberAsyncJobs. Jobs will be executed in an asynchronous blocking mode but
    /// multiple jobs can be carried out in asynchronous non blocking mode.
    /// </summary>
    public class JobPool
    {
        /// <summary>
        /// Decides what DoJob does when no slot is free.
        /// </summary>
        public enum DoJobStrategy
        {
            /// <summary>
            /// If the pool is full (default) the job is executed in sync
            /// If Pool is there (i.e. MaxNumberAsyncJobs reached) a action is done in sync (to see backpressure!)
            /// </summary>
            SyncIfPoolIsFull,

            /// <summary>
            /// if Pool is full the Job is queued but executed after Pool is free again so pool grows anyways
            /// </summary>
            AlwaysAsync
        }

        /// <summary>
        /// Only changed under _locker; ActiveJobsCount and FreeJobsCount read it without the lock.
        /// </summary>
        private int _jobsCount;

        /// <summary>
        /// Max number of jobs. A job is an action that will be performed (asynchronous non blocking mode)
        /// </summary>
        public int MaxNumberAsyncJobs { get; set; }

        private readonly object _locker = new object();

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public JobPool()
        {
        }

        /// <summary>
        /// Number of active jobs running at the moment
        /// </summary>
        public int ActiveJobsCount => _jobsCount;

        /// <summary>
        /// Number of free jobs slots
        /// </summary>
        public int FreeJobsCount => MaxNumberAsyncJobs - _jobsCount;

        /// <summary>
        /// Perform the passed action in an asynchronous non blocking mode, if the number of active jobs is
        /// lower than the maximum allowed. Otherwise the action will be executed on the current thread but
        /// in asynchronous blocking mode.
        /// </summary>
        /// <param name="jobAction">the action to be performed</param>
        /// <param name="strategy">strategy to pass</param>
        /// <returns>true if the job was performed asynchronously, false otherwise</returns>
        public bool DoJob(Action jobAction, DoJobStrategy strategy = DoJobStrategy.SyncIfPoolIsFull)
        {
            // MaxNumberAsyncJobs starts at 0, so until it is set FreeJobsCount is 0 and every
            // SyncIfPoolIsFull job runs inline on the caller.
            bool performedAsync = FreeJobsCount > 0;

            // AlwaysAsync starts a task even when the pool is full. _jobsCount can then exceed
            // MaxNumberAsyncJobs and FreeJobsCount goes negative, e.g. a maximum of 2 with 3
            // running gives -1.
            if (performedAsync || strategy==DoJobStrategy.AlwaysAsync)
            {
                performedAsync = true;
                lock (_locker)
                {
                    // The slot is taken before the task starts, so AsyncJobCompleted cannot run
                    // before this increment.
                    _jobsCount++;
                }

                // The worker always calls AsyncJobCompleted, even when the job throws, so a
                // failing job still frees its slot.
                Task.Factory.StartNew(new JobActionTaskWorker(jobAction, AsyncJobCompleted).DoTheJob);
            }
            else
            {
                // Runs on the caller's thread. Exceptions here reach the caller, unlike async
                // jobs, whose exceptions are only logged.
                jobAction.Invoke();
            }

            return performedAsync;
        }

        /// <summary>
        /// Job is completed
        /// </summary>
        private void AsyncJobCompleted()
        {
            lock (_locker)
            {
                _jobsCount--;
            }
        }
    }
}
