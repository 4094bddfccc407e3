using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Event data for a stopped task.
    /// </summary>
    public class StoppableTaskCommandEventArgs : EventArgs
    {
        private long _taskId;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="taskId">Id of task to stop</param>
        public StoppableTaskCommandEventArgs(long taskId)
        {
            // The id is fixed at construction, so handlers always see the task that was stopped.
            _taskId = taskId;
        }

        /// <summary>
        /// Return the task id of the task to stop
        /// </summary>
        public long TaskId => _taskId;
    }
}
