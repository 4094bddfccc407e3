using System;

namespace VideoOS.Common.Interfaces.Scheduler
{
    /// <summary>
    /// Interface for tasks that can be scheduled by the scheduler.
    /// Implement this interface to create custom scheduled tasks that will be
    /// processed by the scheduler at the specified time.
    /// </summary>
    public interface ISchedulable
    {
        /// <summary>
        /// Process the scheduled task.
        /// This method is called by the scheduler when the task's scheduled time arrives.
        /// </summary>
        /// <param name="TaskId">The unique identifier of this scheduled task.</param>
        void ProcessTask(Guid TaskId);
    }
}
